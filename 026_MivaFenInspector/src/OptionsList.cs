using System;
using System.IO;
using System.Linq;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Provides buffered reading of an existing stream without loading the entire file into memory,
    /// also implements some basic functions like Peek and JoinFile.
    /// </summary>
    internal class OptionsList : MemoryTree
    {

        /// <summary>
        /// The cache window starts at the stream's current position. A single read fills up to
        /// 650665 bytes, and it may return fewer bytes, or none at an empty stream.
        /// </summary>
        internal OptionsList(Stream stream)
        {
            baseStream = stream;
            cacheOffset = 0;
            cacheStart = stream.Position;
            cache = new byte[650665];
            cacheLength = stream.Read(cache, 0, cache.Length);
        }

        /// <summary>
        /// The rule kept by the class: cache[0..cacheLength) mirrors the base stream starting at
        /// cacheStart, and the logical position is cacheStart + cacheOffset.
        /// </summary>
        private Stream baseStream;


        private byte[] cache;

        private int cacheLength;

        private int cacheOffset;


        private long cacheStart;


        /// <summary>
        /// Gets underlying stream length.
        /// </summary>
        public override long Length
        {
            get
            {
                return baseStream.Length;
            }
        }

        /// <summary>
        /// Gets/sets underlying stream position.
        /// </summary>
        public override long Position
        {
            get
            {
                return cacheStart + cacheOffset;
            }
            set
            {
                // A target inside the cached window only moves cacheOffset. Any other target seeks
                // the base stream and refills the cache. Example: with cacheStart 1000 and
                // cacheLength 500, 1200 sets offset 200, while 1500 refills from 1500.
                if (value != Position)
                {
                    if (value == cacheStart)
                    {
                        cacheOffset = 0;
                    }
                    else
                    {
                        if (value < cacheStart)
                        {
                            baseStream.Position = value;
                            cacheStart = baseStream.Position;
                            cacheOffset = 0;
                            cacheLength = baseStream.Read(cache, 0, cache.Length);
                        }
                        else
                        {
                            if (value - cacheStart < cacheLength)
                            {
                                cacheOffset = (int)(value - cacheStart);
                            }
                            else
                            {
                                baseStream.Position = value;
                                cacheStart = baseStream.Position;
                                cacheOffset = 0;
                                cacheLength = baseStream.Read(cache, 0, cache.Length);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value indicating if current stream supports read operations.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return baseStream.CanRead;
            }
        }

        /// <summary>
        /// Gets the value indicating if current stream supports write operations.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return baseStream.CanWrite;
            }
        }

        /// <summary>
        /// Gets the value indicating if current stream supports seek operations.
        /// </summary>
        public override bool CanSeek
        {
            get
            {
                return baseStream.CanSeek;
            }
        }

        /// <summary>
        /// Reads a sequence of bytes from the current stream and advances the position within the stream by the number of bytes read.
        /// </summary>
        /// <param name="buffer">Buffer to store read bytes.</param>
        /// <param name="offset">The zero-based byte offset in buffer at which to begin storing the data read from the current stream.</param>
        /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
        /// <returns>The total number of bytes written into the buffer. This can be less than the number of bytes requested if that many bytes are not currently available, or zero (0) if the end of the stream has been reached.</returns>
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Bytes are served from the cache first. Any remainder is read straight from the base
            // stream, and the cache is then refilled from wherever the base stream stopped.
            int len = count < cacheLength - cacheOffset ? count : cacheLength - cacheOffset;
            Array.Copy(cache, cacheOffset, buffer, offset, len);
            cacheOffset += len;
            count -= len;
            offset += len;

            bool updateBuffer = false;

            if (count > 0)
            {
                len += baseStream.Read(buffer, offset, count);
                updateBuffer = true;
            }
            else
            {
                // When the cache is consumed exactly, the base stream is placed just after the
                // window so the refill continues without a gap.
                if (cacheOffset == cacheLength)
                {
                    baseStream.Position = cacheStart + cacheLength;
                    updateBuffer = true;
                }
            }

            if (updateBuffer)
            {
                cacheStart = baseStream.Position;
                cacheOffset = 0;
                cacheLength = baseStream.Read(cache, 0, cache.Length);
            }

            return len;
        }

        /// <summary>
        /// Reads a byte from the stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream.
        /// </summary>
        /// <returns>The unsigned byte cast to an Int32, or -1 if at the end of the stream.</returns>
        public override int ReadByte()
        {
            // When the cache is exhausted, the window advances by the consumed length and is
            // refilled from that point.
            if (cacheOffset == cacheLength)
            {
                cacheStart += cacheLength;
                baseStream.Position = cacheStart;
                cacheOffset = 0;
                cacheLength = baseStream.Read(cache, 0, cache.Length);
            }

            // A refill that returns no bytes means end of stream, so -1 is returned.
            if (cacheOffset < cacheLength)
            {
                return cache[cacheOffset++];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Writes a block of bytes to the current stream using data read from a buffer.
        /// </summary>
        /// <param name="buffer">The buffer to write data from.</param>
        /// <param name="offset">The zero-based byte offset in buffer from which to begin copying bytes to the stream.</param>
        /// <param name="count">The maximum number of bytes to write.</param>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes go straight to the base stream at its own position. The cached bytes are not
            // updated.
            baseStream.Write(buffer, offset, count);
        }

        /// <summary>
        /// Writes a byte to the current stream at the current position.
        /// </summary>
        /// <param name="value">The value to write.</param>
        public override void WriteByte(byte value)
        {
            baseStream.WriteByte(value);
        }

        /// <summary>
        /// Sets the length of the current stream.
        /// </summary>
        /// <param name="value">The desired length of the current stream in bytes.</param>
        public override void SetLength(long value)
        {
            baseStream.SetLength(value);
        }

        /// <summary>
        /// Clears all buffers for the current stream and causes any buffered data to be written to the underlying device.
        /// </summary>
        public override void Flush()
        {
            baseStream.Flush();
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
                    this.Position = offset;
                    break;
                case SeekOrigin.Current:
                    this.Position = Position + offset;
                    break;
                case SeekOrigin.End:
                    // With End as the origin the offset is added to the base stream length.
                    this.Position = baseStream.Length + offset;
                    break;
            }

            return this.Position;

        }

        /// <summary>
        /// Reads one line, including its line terminator, into the specified buffer.
        /// </summary>
        /// <param name="line">Buffer to store the line bytes.</param>
        /// <returns>Number of bytes stored in the buffer.</returns>
        internal int JoinFile(byte[] line)
        {
            int index = 0;
            int value = 0;


            // A line ends at LF, at a lone CR, when the buffer is full, or at end of stream.
            // Terminator bytes are stored. Example: "ab\r\ncd" yields 4 bytes.
            while ((index < line.Length) && (value != 10))
            {
                value = this.ReadByte();
                if (value == -1)
                {
                    break;
                }

                line[index] = (byte)value;
                ++index;

                if (value == (int)13)
                {
                    // Peeking means a lone CR does not consume the first byte of the next line.
                    value = this.Peek();
                    if (value == (int)10 && index < line.Length)
                    {
                        value = this.ReadByte();
                        line[index] = (byte)value;
                        ++index;
                    }
                    else
                    {
                        value = 10;
                    }
                }

                if (value == (int)10)
                {
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Returns a next byte to read from stream without current position changing.
        /// </summary>
        /// <returns>Next byte to read from stream or -1 if end of stream.</returns>
        public override int Peek()
        {
            int value = -1;
            if (cacheOffset < cacheLength)
            {
                value = cache[cacheOffset];
            }
            else
            {
                // Past the cache, the base stream is read directly and its position is restored
                // only when a byte was actually read.
                long position = baseStream.Position;
                value = baseStream.ReadByte();
                if (value != -1)
                {
                    baseStream.Position = position;
                }
            }

            return value;

        }
    }
}
