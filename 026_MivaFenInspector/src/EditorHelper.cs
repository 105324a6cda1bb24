/*
 * Exposes a fixed-size byte array as a seekable read/write stream by overriding the members of its
 * TeltanexManager base. Reads, writes and seeks all move one cursor, _position. Writes past the
 * end are dropped instead of growing the array, and only SetLength replaces the array.
 * SelectProcess and DetachVector give out the same array, so changes made through them show up
 * here as well.
 */
using System;
using System.Linq;
using System.IO;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EditorHelper : TeltanexManager
    {
        /// <summary>
        /// The backing store. Its length is the stream length, and callers that passed it in or
        /// later got it back share it.
        /// </summary>
        private byte[] _buffer;
        /// <summary>
        /// Position of the next read or write.
        /// </summary>
        private long _position;

        public EditorHelper(int capacity)
        {
            _buffer = new byte[capacity]; _position = 0;
        }

        /// <summary>
        /// Wraps the caller's array directly, so writes through this stream change that array.
        /// </summary>
        public EditorHelper(byte[] buffer)
        {
            _buffer = buffer; _position = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] ResolveNetwork
        {
            get { return _buffer; }
        }

        public override long Length
        {
            get { return _buffer.Length; }
        }

        public override long Position
        {
            get { return _position; }
            // Only the upper bound is clamped: setting 50 on a 10-byte buffer gives 10.
            set { _position = (value > _buffer.Length) ? _buffer.Length : value; }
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (_buffer.Length == 0 || _position == _buffer.Length)
                return 0;

            // Copies whatever remains, up to count. With 10 bytes, position 7 and count 5, three
            // bytes are copied and 3 is returned.
            int readCount = (int)Math.Min(_buffer.Length - _position, count);
            System.Buffer.BlockCopy(_buffer, (int)_position, buffer, offset, readCount);
            _position += readCount;
            return readCount;
        }

        public override int ReadByte()
        {
            if (_position == _buffer.Length)
                return -1;
            return _buffer[_position++];
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // A write is cut down to the space left. If no space is left, nothing is written and
            // no error is raised.
            int writeCount = (int)Math.Min(_buffer.Length - _position, count);

            if (writeCount <= 0)
                return;

            System.Buffer.BlockCopy(buffer, offset, _buffer, (int)_position, writeCount);
            _position += writeCount;
        }

        public override void WriteByte(byte value)
        {
            // At the end of the array the byte is discarded without an error.
            if (_position >= _buffer.Length)
                return;

            _buffer[_position++] = value;
        }

        public override void SetLength(long value)
        {
            if (value != _buffer.Length)
            {
                // Allocates a new array and copies the common prefix. Shrinking drops the tail,
                // growing pads with zeros, and the cursor is pulled back if it now lies past the
                // end.
                byte[] newBuffer = new byte[value];
                var length = Math.Min(_buffer.Length, newBuffer.Length);
                System.Buffer.BlockCopy(_buffer, 0, newBuffer, 0, length);

                _buffer = newBuffer;
                if (_position > _buffer.Length)
                    _position = _buffer.Length;
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                {
                    _position = offset;
                    break;
                }
                case SeekOrigin.Current:
                {
                    _position += offset;
                    break;
                }
                case SeekOrigin.End:
                {
                    _position = _buffer.Length + offset;
                    break;
                }
            }

            // Whatever the origin, the result is clamped into range. Seeking -3 from Begin gives
            // 0, and seeking +5 from End gives the length.
            if (_position < 0)
            {
                _position = 0;
            }

            if (_position > _buffer.Length)
            {
                _position = _buffer.Length;
            }

            return _position;
        }

        /// <summary>
        /// Returns the byte at the cursor without moving it, or -1 at the end.
        /// </summary>
        public override int Peek()
        {
            if (_position == _buffer.Length)
                return -1;

            return _buffer[_position];
        }

        public override void WriteTo(Stream stream)
        {
            // Writes the whole array whatever the cursor position.
            stream.Write(_buffer, 0, _buffer.Length);
        }

        public override TeltanexManager SelectProcess()
        {
            // The new instance shares this array but has its own cursor, starting at 0.
            var helper = new EditorHelper(_buffer);
            helper._position = 0;

            return helper;
        }

        public override byte[] DetachVector()
        {
            // Returns the live array, not a copy.
            return _buffer;
        }
    }
}
