using System;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents a stream of ARGB pixels (internal use only).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfArgbStream : PdfStream
    {
        /// <summary>
        /// Bytes per ARGB int. Lengths and positions are counted in bytes, not pixels.
        /// </summary>
        private const int Width = 4;

        private int[] _buffer;
        private long _position;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfArgbStream"/> class.
        /// </summary>
        public PdfArgbStream(int size)
        {
            // A new, zero-filled pixel array of size ints, which is size * 4 bytes.
            _buffer = new int[size];
            _position = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfArgbStream" /> class.
        /// </summary>
        /// <param name="data">Array of Argb pixels.</param>
        public PdfArgbStream(int[] data)
        {
            // Uses the caller's array directly, so changes made through either side are visible to
            // both.
            _buffer = data;
            _position = 0;
        }

        /// <summary>
        /// Gets the underlying buffer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] Buffer
        {
            get { return _buffer; }
        }

        /// <summary>
        /// When overridden in a derived class, gets the length in bytes of the stream.
        /// </summary>
        public override long Length
        {
            // A 100-pixel array reports 400 bytes.
            get { return _buffer.Length * Width; }
        }

        /// <summary>
        /// When overridden in a derived class, gets or sets the position within the current stream.
        /// </summary>
        public override long Position
        {
            get { return _position; }
            set
            {
                // Only the upper end is clamped, to the byte length.
                _position = value <= _buffer.Length * Width ? value : _buffer.Length * Width;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the current stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get { return true; }
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the current stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether the current stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return true; }
        }

        /// <summary>
        /// When overridden in a derived class, reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">An array of bytes. When this method returns, the buffer contains the specified byte array with the values between offset and (offset + count - 1) replaced by the bytes read from the current source.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Returns 0 when the array is empty or the position is at the end.
            if (_buffer.Length == 0 || (_position == _buffer.Length * Width)) return 0;

            var c = (int)Math.Min(_buffer.Length * Width - _position, count);

            // BlockCopy treats the int array as raw bytes, so each pixel's byte order follows the
            // platform.
            System.Buffer.BlockCopy(_buffer, (int)_position, buffer, offset, c);

            _position += c;

            return c;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
        /// </summary>
        public override int ReadByte()
        {
            if (_position == _buffer.Length * Width) return -1;
            return System.Buffer.GetByte(_buffer, (int)_position++);
        }

        /// <summary>
        /// When overridden in a derived class, writes a sequence of bytes to the current stream and advances the current position within the stream by the number of bytes written.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the current stream.</param>
        /// <param name="count">The number of bytes to be written to the current stream.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
        }

        /// <summary>
        /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
        /// </summary>
        /// <param name="value">The byte to write to the stream.</param>
        public override void WriteByte(byte value)
        {
        }

        /// <summary>
        /// When overridden in a derived class, sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        public override void SetLength(long value)
        {
        }

        /// <summary>
        /// When overridden in a derived class, clears all buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush()
        {
        }

        /// <summary>
        /// When overridden in a derived class, sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the origin parameter.</param>
        /// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position.</param>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    _position = offset;
                    break;

                case SeekOrigin.Current:
                    _position += offset;
                    break;

                case SeekOrigin.End:
                    // For End, a negative offset moves back from the end.
                    _position = _buffer.Length * Width + offset;
                    break;
            }

            // After any origin, the result is clamped to the range 0 through the byte length.
            if (_position < 0)
            {
                _position = 0;
            }

            if (_position > _buffer.Length * Width)
            {
                _position = _buffer.Length * Width;
            }

            return _position;
        }

        /// <summary>
        /// Returns the next available byte in the stream but does not consume it.
        /// </summary>
        public override int Peek()
        {
            if (_position == _buffer.Length * Width) return -1;
            return System.Buffer.GetByte(_buffer, (int)_position);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Writes stream to specified stream.
        /// </summary>
        /// <param name="stream">Stream to write to.</param>
        public override void WriteTo(Stream stream)
        {
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Clone stream.
        /// </summary>
        public override PdfStream Clone()
        {
            // The clone shares the same pixel array and starts at position 0.
            var pdfStream = new PdfArgbStream(_buffer) { _position = 0 };
            return pdfStream;
        }
    }
}
