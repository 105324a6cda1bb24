using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Core
{
    /// <summary>
    /// Memory stream.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfMemoryStream : PdfStream
    {
        /// <summary>
        /// Internal buffer.
        /// </summary>
        private byte[] m_buffer;

        /// <summary>
        /// Current position in the buffer.
        /// </summary>
        private long m_position;

        /// <summary>
        /// Memory stream default constructor.
        /// </summary>
        /// <param name="size">Initial size.</param>
        public PdfMemoryStream(int size)
        {
            // The size fixes the capacity. Write and WriteByte never grow the buffer, so bytes
            // past the end are dropped. Only SetLength changes the size.
            m_buffer = new byte[size];
            m_position = 0;
        }

        /// <summary>
        /// Memory stream constructor.
        /// </summary>
        /// <param name="data">Byte array.</param>
        public PdfMemoryStream(byte[] data)
        {
            // The array is stored, not copied. Writes through this stream change the caller's
            // array, and Length equals data.Length from the start.
            m_buffer = data;
            m_position = 0;
        }

        /// <summary>
        /// Gets the internal buffer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Buffer => m_buffer;

        /// <summary>
        /// Gets the length.
        /// </summary>
        public override long Length => m_buffer.Length;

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
                // Values past the end are clamped to Length. For example, 120 on a 100-byte buffer
                // gives 100.
                m_position = (value > m_buffer.Length ? m_buffer.Length : value);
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
        /// Reads sequence of bytes from the current memory stream starting at current position,
        /// writes them into the specified buffer at offset and count. 
        /// </summary>
        /// <param name="buffer">A byte buffer, where the data from the stream will be written.</param>
        /// <param name="offset">A zero-based byte offset in buffer to write the data.</param>
        /// <param name="count">Number of bytes to read.</param>
        /// <returns>Number of bytes read.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // At the end, or with an empty buffer, Read returns 0 without touching the target.
            if (m_buffer.Length == 0 || m_position == m_buffer.Length)
            {
                return 0;
            }

            // The count is cut to the bytes left. For example, a 100-byte buffer at position 90
            // with count 32 copies 10 bytes.
            int remainingLength = (int)Math.Min(m_buffer.Length - m_position, count);
            System.Buffer.BlockCopy(m_buffer, (int)m_position, buffer, offset, remainingLength);
            m_position += remainingLength;
            return remainingLength;
        }

        /// <summary>
        /// Reads a byte from the current memory stream.
        /// </summary>
        /// <returns>The byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {
            if (m_position == m_buffer.Length)
            {
                return -1;
            }

            return m_buffer[m_position++];
        }

        /// <summary>
        /// Writes data into the current memory stream starting from current position.
        /// </summary>
        /// <param name="buffer">A byte buffer, where the data will be writen from.</param>
        /// <param name="offset">A zero-based byte offset in buffer to start writing the data.</param>
        /// <param name="count">Number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes are truncated to the space left in the fixed buffer. When the position is
            // already at the end, nothing is written.
            int remainingLength = (int)Math.Min(m_buffer.Length - m_position, count);
            if (remainingLength <= 0)
            {
                return;
            }

            System.Buffer.BlockCopy(buffer, offset, m_buffer, (int)m_position, remainingLength);
            m_position += remainingLength;
        }

        /// <summary>
        /// Writes a byte into the current memory stream.
        /// </summary>
        /// <param name="value">A byte to write.</param>
        public override void WriteByte(byte value)
        {
            // At the end of the buffer the byte is dropped and the position stays put.
            if (m_position < m_buffer.Length)
            {
                m_buffer[m_position++] = value;
            }
        }

        /// <summary>
        /// Sets the stream length.
        /// </summary>
        /// <param name="value">Specifies the length to set.</param>
        public override void SetLength(long value)
        {
            if (value != m_buffer.Length)
            {
                // Shrinking cuts off the tail. Growing pads the new space with zero bytes.
                byte[] newBuffer = new byte[value];
                int copyLength = Math.Min(m_buffer.Length, newBuffer.Length);
                System.Buffer.BlockCopy(m_buffer, 0, newBuffer, 0, copyLength);
                // An array obtained earlier from Buffer or ToArray no longer belongs to this
                // stream after the swap.
                m_buffer = newBuffer;
                if (m_position > m_buffer.Length)
                {
                    m_position = m_buffer.Length;
                }
            }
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
                // SeekOrigin.End adds offset. For example, Seek(-10, End) on 100 bytes gives
                // 90.
                case SeekOrigin.End: m_position = m_buffer.Length + offset; break;
            }

            // Results outside 0 to Length are clamped instead of throwing.
            if (m_position < 0)
            {
                m_position = 0;
            }

            if (m_position > m_buffer.Length)
            {
                m_position = m_buffer.Length;
            }

            return m_position;
        }

        /// <summary>
        /// Returns the next available byte without advancing the position within the stream.
        /// </summary>
        /// <returns>The byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int Peek()
        {
            if (m_position == m_buffer.Length)
            {
                return -1;
            }

            return m_buffer[m_position];
        }

        /// <summary>
        /// Writes the entire stream contents to a given stream.
        /// </summary>
        /// <param name="stream">A given target stream.</param>
        public override void WriteTo(Stream stream)
        {
            // The whole buffer is written whatever the current position is.
            stream.Write(m_buffer, 0, m_buffer.Length);
        }

        /// <summary>
        /// Clones the stream.
        /// </summary>
        /// <returns>New PdfStream instance.</returns>
        public override PdfStream Clone()
        {
            // The clone shares the same array, so writes through either stream show in the other.
            // Only the position is separate.
            PdfMemoryStream clonedStream = new PdfMemoryStream(m_buffer);
            clonedStream.m_position = 0;
            return clonedStream;
        }

        /// <summary>
        /// Gets bytes from the stream.
        /// </summary>
        /// <returns>The internal buffer.</returns>
        public override byte[] ToArray()
        {
            // This is the internal array itself, so changes to it change the stream.
            return m_buffer;
        }
    }
}
