/*
 * Gives forward reading over another stream with a 64 KiB read-ahead buffer, so byte-by-byte
 * parsing doesn't have to call the inner stream for every byte. The buffered bytes are the inner
 * stream's bytes starting at _bufferStart, and the logical Position is that start plus a cursor
 * into the buffer. Reads, seeks and Peek are served from the buffer while they stay inside it, and
 * otherwise reposition the inner stream and refill. Writes, length changes and Flush go straight
 * to the inner stream.
 */
using System;
using System.IO;
using System.Runtime;
using System.Security;
using System.Security.Permissions;
using System.Runtime.Versioning;
using MivaFen.Core;
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Xamarin.Mac
{
    internal class OutlineSet : PdfStream
    {
        private Stream _innerStream;
        private byte[] _buffer;
        private int _bufferLength;
        private int _bufferPosition;
        /// <summary>
        /// Inner-stream offset of _buffer[0]; only the first _bufferLength bytes of the buffer are
        /// valid.
        /// </summary>
        private long _bufferStart;

        /// <summary>
        /// Fills the first block at once, starting at the stream's current position, so Position
        /// starts equal to the inner stream's position.
        /// </summary>
        internal OutlineSet(Stream stream)
        {
            _innerStream = stream;
            _bufferPosition = 0;
            _bufferStart = stream.Position;
            _buffer = new byte[65536];
            _bufferLength = stream.Read(_buffer, 0, _buffer.Length);
        }
        public override long Length
        {
            get { return _innerStream.Length; }
        }
        public override long Position
        {
            get { return _bufferStart + _bufferPosition; }
            set
            {
                // A target inside [_bufferStart, _bufferStart + _bufferLength) only moves the
                // cursor. Any other target seeks the inner stream and reloads the buffer from
                // there. Example: start 1000, length 500: 1200 sets the cursor to 200, and 1500
                // triggers a refill.
                if (value != Position)
                {
                    if (value == _bufferStart)
                    {
                        _bufferPosition = 0;
                    }
                    else if (value < _bufferStart)
                    {
                        _innerStream.Position = value;
                        _bufferStart = _innerStream.Position;
                        _bufferPosition = 0;
                        _bufferLength = _innerStream.Read(_buffer, 0, _buffer.Length);
                    }
                    else if ((value - _bufferStart) < _bufferLength)
                    {
                        _bufferPosition = (int)(value - _bufferStart);
                    }
                    else
                    {
                        _innerStream.Position = value;
                        _bufferStart = _innerStream.Position;
                        _bufferPosition = 0;
                        _bufferLength = _innerStream.Read(_buffer, 0, _buffer.Length);
                    }
                }
            }
        }
        public override bool CanRead
        {
            get { return _innerStream.CanRead; }
        }
        public override bool CanWrite
        {
            get { return _innerStream.CanWrite; }
        }
        public override bool CanSeek
        {
            get { return _innerStream.CanSeek; }
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Takes what is still buffered first. Example: with 100 buffered bytes, cursor at 90
            // and count 30, 10 bytes come from the buffer.
            int bytesRead = count < _bufferLength - _bufferPosition ? count : _bufferLength - _bufferPosition;
            Array.Copy(_buffer, _bufferPosition, buffer, offset, bytesRead);
            _bufferPosition += bytesRead;
            count -= bytesRead;
            offset += bytesRead;
            bool refill = false;
            if (count > 0)
            {
                // The remaining 20 are read straight into the caller's array from the inner
                // stream's current position, which just after a fill is the end of the buffered
                // block. The buffer is then refilled from wherever that read stopped.
                bytesRead += _innerStream.Read(buffer, offset, count);
                refill = true;
            }
            else if (_bufferPosition == _bufferLength)
            {
                // When the buffer is used up exactly, the next block starts right after it, so the
                // inner stream is moved there before refilling.
                _innerStream.Position = _bufferStart + _bufferLength;
                refill = true;
            }
            if (refill)
            {
                _bufferStart = _innerStream.Position;
                _bufferPosition = 0;
                _bufferLength = _innerStream.Read(_buffer, 0, _buffer.Length);
            }
            return bytesRead;
        }
        public override int ReadByte()
        {
            // Moves the window to the block after the current one. If that refill returns no
            // bytes, the end of the stream has been reached and -1 is returned.
            if (_bufferPosition == _bufferLength)
            {
                _bufferStart += _bufferLength;
                _innerStream.Position = _bufferStart;
                _bufferPosition = 0;
                _bufferLength = _innerStream.Read(_buffer, 0, _buffer.Length);
            }
            if (_bufferPosition < _bufferLength)
            {
                return _buffer[_bufferPosition++];
            }
            return -1;
        }
        public override void Write(byte[] buffer, int offset, int count)
        {
            _innerStream.Write(buffer, offset, count);
        }
        public override void WriteByte(byte value)
        {
            _innerStream.WriteByte(value);
        }
        public override void SetLength(long value)
        {
            _innerStream.SetLength(value);
        }
        public override void Flush()
        {
            _innerStream.Flush();
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;

                case SeekOrigin.Current:
                    Position += offset;
                    break;

                case SeekOrigin.End:
                    // Offsets from the end use the inner stream's length, and every origin goes
                    // through the Position setter so the buffer logic applies.
                    Position = _innerStream.Length + offset;
                    break;
            }
            return Position;
        }
        /// <summary>
        /// Copies one line into line and returns the number of bytes stored, including its
        /// terminator. A line ends at LF, CR LF or a CR that is not followed by LF. Returns 0 at
        /// end of stream, and line.Length if the array fills before a terminator.
        /// </summary>
        internal int UnregisterXmlFile(byte[] line)
        {
            int iCount = 0;
            int firstByte = 0;
            while (iCount < line.Length)
            {
                firstByte = ReadByte();
                if (firstByte == -1)
                {
                    break;
                }
                line[iCount] = (byte)firstByte;
                iCount++;
                if (firstByte == 0x0d)
                {
                    firstByte = Peek();
                    // If the CR took the last free slot, the LF is left unread for the next call.
                    if (firstByte == 0x0a && iCount < line.Length)
                    {
                        firstByte = ReadByte();
                        line[iCount] = (byte)firstByte;
                        iCount++;
                    }
                    else
                    {
                        firstByte = 0x0a;
                    }
                }
                if (firstByte == 0x0a)
                {
                    break;
                }
            }
            return iCount;
        }
        public override int Peek()
        {
            int iResult = -1;
            if (_bufferPosition < _bufferLength)
            {
                iResult = _buffer[_bufferPosition];
            }
            else
            {
                long savedPosition = _innerStream.Position;
                iResult = _innerStream.ReadByte();
                if (iResult != -1)
                {
                    _innerStream.Position = savedPosition;
                }
            }
            return iResult;
        }
    }
}
