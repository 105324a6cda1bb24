using System;
using System.Linq;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Helper class that allows random access to <see cref="System.IO.Stream"/> object.
    /// This class is used to preload data from the source stream and allows random access.
    /// </summary>
    internal class RandomAccessStream : PdfStream
    {
        /// <summary>
        /// The wrapped stream must support Position and Length, since every refill and seek sets or
        /// reads them.
        /// </summary>
        private Stream stream;

        private byte[] buffer;

        /// <summary>
        /// Number of valid bytes in buffer; smaller than 65536 near the end of the stream and 0
        /// past it.
        /// </summary>
        private int bufferLength;

        private int bufferPosition;

        /// <summary>
        /// Absolute offset in the wrapped stream of buffer[0]; Position is always bufferStart +
        /// bufferPosition.
        /// </summary>
        private long bufferStart;

        /// <summary>
        /// Initializes new instance of <see cref="RandomAccessStream"/> object.
        /// </summary>
        /// <param name="stream">Random access stream.</param>
        internal RandomAccessStream(Stream stream)
        {
            this.stream = stream;
            this.bufferPosition = 0;
            // The window starts wherever the caller left the wrapped stream, not at zero.
            this.bufferStart = stream.Position;
            this.buffer = new byte[65536];

            // A single Read may return fewer bytes than asked even before the end; bufferLength
            // records what actually arrived.
            this.bufferLength = stream.Read(this.buffer, 0, this.buffer.Length);
        }

        /// <summary>
        /// Gets length in bytes of stream.
        /// </summary>
        public override long Length
        {
            get { return this.stream.Length; }
        }

        /// <summary>
        /// Gets or sets the position in stream.
        /// </summary>
        public override long Position
        {
            get
            {
                return this.bufferStart + this.bufferPosition;
            }

            set
            {
                if (value != this.Position)
                {
                    // Rewinding to the window start reuses the loaded bytes without touching the
                    // wrapped stream.
                    if (value == this.bufferStart)
                    {
                        this.bufferPosition = 0;
                        return;
                    }
                    else if (value < this.bufferStart)
                    {
                        // Any target before the window forces a reload starting at the target, so
                        // backward seeks cost one block read each.
                        this.stream.Position = value;
                        this.bufferStart = this.stream.Position;
                        this.bufferPosition = 0;

                        this.bufferLength = this.stream.Read(this.buffer, 0, this.buffer.Length);

                        return;
                    }
                    else if (value - this.bufferStart < this.bufferLength)
                    {
                        this.bufferPosition = (int)(value - this.bufferStart);
                        return;
                    }

                    // Targets at or past the window end reload at the target, which may lie beyond
                    // the stream end and leave bufferLength at 0.
                    this.stream.Position = value;
                    this.bufferStart = this.stream.Position;
                    this.bufferPosition = 0;
                    this.bufferLength = this.stream.Read(this.buffer, 0, this.buffer.Length);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the stream supports reading.
        /// </summary>
        public override bool CanRead
        {
            get { return this.stream.CanRead; }
        }

        /// <summary>
        /// Gets a value indicating whether the stream supports writing.
        /// </summary>
        public override bool CanWrite
        {
            get { return this.stream.CanWrite; }
        }

        /// <summary>
        /// Gets a value indicating whether the stream supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return this.stream.CanSeek; }
        }

        /// <summary>
        /// Reads a byte block.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies <paramref name="count"/> number of bytes from <see cref="RandomAccessStream"/> to buffer.</param>
        /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin storing data from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        /// <returns>The total number of bytes read. This can be less than the number of bytes requested if not that many bytes are currently available, or zero (0) if the end of the stream has been reached.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Copies at most what remains in the window; the rest comes straight from the wrapped
            // stream.
            int num = (count < (this.bufferLength - this.bufferPosition)) ? count : this.bufferLength - this.bufferPosition;

            Array.Copy(this.buffer, this.bufferPosition, buffer, offset, num);
            this.bufferPosition += num;
            count -= num;
            offset += num;

            bool flag = false;
            if (count > 0)
            {
                // After the direct read the wrapped stream sits past the caller's bytes, so the
                // refill below starts there and keeps Position consistent.
                num += this.stream.Read(buffer, offset, count);

                flag = true;
            }
            else if (this.bufferPosition == this.bufferLength)
            {
                // When the request exactly drained the window, the wrapped stream is realigned to
                // the window end before refilling, because a Peek may have left it elsewhere.
                this.stream.Position = this.bufferStart + this.bufferLength;

                flag = true;
            }

            if (flag)
            {
                this.bufferStart = this.stream.Position;
                this.bufferPosition = 0;

                this.bufferLength = this.stream.Read(this.buffer, 0, this.buffer.Length);
            }

            return num;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {
            if (this.bufferPosition == this.bufferLength)
            {
                // Advancing bufferStart by the old length keeps the absolute position continuous
                // across refills.
                this.bufferStart += this.bufferLength;
                this.stream.Position = this.bufferStart;

                this.bufferPosition = 0;

                this.bufferLength = this.stream.Read(this.buffer, 0, this.buffer.Length);
            }

            // -1 signals end of stream only once a refill returned no bytes.
            return (this.bufferPosition < this.bufferLength) ? this.buffer[this.bufferPosition++] : -1;
        }

        /// <summary>
        /// Writes a block of bytes to this stream using data from a byte array.
        /// </summary>
        /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the current stream.</param>
        /// <param name="offset">The byte offset in buffer at which to begin copying bytes to the current stream.</param>
        /// <param name="count">The number of bytes to be written to the current stream.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            this.stream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Writes a byte to the current position in the stream and advances the position within the stream by one byte.
        /// </summary>
        /// <param name="value">The byte to write to the stream.</param>
        public override void WriteByte(byte value)
        {
            this.stream.WriteByte(value);
        }

        /// <summary>
        /// Sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        public override void SetLength(long value)
        {
            this.stream.SetLength(value);
        }

        /// <summary>
        /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush()
        {
            this.stream.Flush();
        }

        /// <summary>
        /// Sets the position within the current stream.
        /// </summary>
        /// <param name="offset">A byte offset relative to the origin parameter.</param>
        /// <param name="origin">A value of type System.IO.SeekOrigin indicating the reference point used to obtain the new position.</param>
        /// <returns>The new position within the current stream.</returns>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.Position = offset;
                    break;
                case SeekOrigin.Current:
                    this.Position = this.Position + offset;
                    break;
                case SeekOrigin.End:
                    // SeekOrigin.End adds offset to Length here, so a negative offset moves
                    // back from the end.
                    this.Position = this.stream.Length + offset;
                    break;
            }

            return this.Position;
        }

        /// <summary>
        /// Reads bytes into buffer up to and including the end-of-line.
        /// </summary>
        /// <param name="buffer">Buffer that receives the line bytes.</param>
        /// <returns>Number of bytes stored in buffer.</returns>
        internal int ReadLine(byte[] buffer)
        {
            int num = 0, num2 = 0;

            // Stops when the buffer is full, at end of stream or after a line end; a line longer
            // than the buffer is returned in pieces.
            while (num < buffer.Length && num2 != -1)
            {
                num2 = this.ReadByte();
                // At end of stream the -1 is stored as 0xFF and counted in the result.
                buffer[num] = (byte)num2;
                ++num;

                // A CR is only peeked at so that a lone CR ends the line without consuming the
                // next line's first byte.
                if (num2 == '\r')
                {
                    num2 = this.Peek();

                    if (num2 == '\n' && num < buffer.Length)
                    {
                        // The LF of a CRLF is stored only when the buffer has room left after the
                        // CR; otherwise it stays unread.
                        num2 = this.ReadByte();
                        buffer[num] = (byte)num2;
                        ++num;
                    }
                    else
                    {
                        // Treating a lone CR as LF makes the loop end on CR, LF and CRLF alike.
                        num2 = '\n';
                    }
                }

                if (num2 == '\n')
                {
                    break;
                }
            }

            return num;
        }

        /// <summary>
        /// Returns the next available byte without advancing the position in stream.
        /// </summary>
        /// <returns>An integer representing the next byte to be read.</returns>
        public override int Peek()
        {
            int num = -1;

            // Inside the window the next byte is returned without any I/O.
            if (this.bufferPosition < this.bufferLength)
            {
                num = this.buffer[this.bufferPosition];
            }
            else
            {
                // Outside the window one byte is read directly and the wrapped position restored,
                // so the window stays untouched.
                long num2 = this.stream.Position;
                num = this.stream.ReadByte();
                if (num != -1)
                {
                    this.stream.Position = num2;
                }
            }

            return num;
        }
    }
}
