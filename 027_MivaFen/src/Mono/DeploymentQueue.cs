/*
 * Puts a 64 KiB read-ahead window in front of another stream, so that byte reads, peeks and line
 * reads are mostly served from memory. The window is tracked by cacheStart (the stream offset of
 * cache[0]), cacheOffset (the next index to read) and cacheLength (the number of valid bytes), and
 * Position is cacheStart plus cacheOffset. Moving inside the window only changes cacheOffset. Any
 * other move repositions the base stream and refills the cache. Writes, SetLength and Flush pass
 * straight to the base stream.
 */
using System;
using System.IO;

namespace MivaFen.Mono {

    internal class DeploymentQueue : MivaFen.Core.PdfStream {

        /// <summary>
        /// The cache is filled at once from the stream's current position. A short read or end of
        /// stream just leaves a smaller cacheLength.
        /// </summary>
        internal DeploymentQueue(Stream stream) {
            this.baseStream = stream;
            this.cacheOffset = 0;
            this.cacheStart = stream.Position;
            this.cache = new byte[65536];
            this.cacheLength = stream.Read(cache, 0, cache.Length);
        }

        public override long Length {
            get {
                return baseStream.Length;
            }
        }

        public override long Position {
            get {
                return cacheStart + cacheOffset;
            }
            set {
                if (value != Position) {
                    // Moving back to the start of the window needs no reread. Any earlier position
                    // refills the cache from the new offset.
                    if (value == cacheStart) {
                        cacheOffset = 0;
                    } else if (value < cacheStart) {
                        baseStream.Position = value;
                        cacheStart = baseStream.Position;
                        cacheOffset = 0;
                        cacheLength = baseStream.Read(cache, 0, cache.Length);
                    } else {
                        // For example, with cacheStart 1000 and cacheLength 65536, a value of 1500
                        // sets cacheOffset to 500. A value of 66536 falls outside the window and
                        // causes a refill.
                        if ((value - cacheStart) < cacheLength) {
                            cacheOffset = (int) (value - cacheStart);
                        } else {
                            baseStream.Position = value;
                            cacheStart = baseStream.Position;
                            cacheOffset = 0;
                            cacheLength = baseStream.Read(cache, 0, cache.Length);
                        }
                    }
                }
            }
        }

        public override bool CanRead {
            get {
                return baseStream.CanRead;
            }
        }

        public override bool CanWrite {
            get {
                return baseStream.CanWrite;
            }
        }

        public override bool CanSeek {
            get {
                return baseStream.CanSeek;
            }
        }

        public override int Read(byte[] buffer, int offset, int count) {
            // Copies min(count, bytes left in the window) from the cache. For example, with 10
            // bytes left and count 30, 10 bytes are copied and the remaining 20 come directly from
            // the base stream, after which the cache is refilled from where the base stream
            // stopped.
            int bytesRead = (count < (cacheLength - cacheOffset)) ? count : (cacheLength - cacheOffset);
            Array.Copy(cache, cacheOffset, buffer, offset, bytesRead);
            cacheOffset += bytesRead;
            count -= bytesRead;
            offset += bytesRead;
            bool positionChanged = false;
            if (count > 0) {
                bytesRead += baseStream.Read(buffer, offset, count);
                positionChanged = true;
            } else {
                // When the window is used up exactly, the base stream is moved to the window's end
                // so the refill continues the data without a gap.
                if (cacheOffset == cacheLength) {
                    baseStream.Position = (cacheStart + cacheLength);
                    positionChanged = true;
                }
            }
            if (positionChanged) {
                cacheStart = baseStream.Position;
                cacheOffset = 0;
                cacheLength = baseStream.Read(cache, 0, cache.Length);
            }
            return bytesRead;
        }

        public override int ReadByte() {
            // At the window's end, cacheStart moves forward by cacheLength, so the refill reads
            // the next block. A refill that returns zero bytes makes this method return -1.
            if (cacheOffset == cacheLength) {
                cacheStart += cacheLength;
                baseStream.Position = cacheStart;
                cacheOffset = 0;
                cacheLength = baseStream.Read(cache, 0, cache.Length);
            }
            if (cacheOffset < cacheLength) {
                return cache[cacheOffset++];
            }
            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count) {
            baseStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value) {
            baseStream.WriteByte(value);
        }

        public override void SetLength(long value) {
            baseStream.SetLength(value);
        }

        public override void Flush() {
            baseStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin) {
            switch (origin) {
            case SeekOrigin.Begin:
                Position = offset;
                break;
            case SeekOrigin.Current:
                Position = (Position + offset);
                break;
            case SeekOrigin.End:
                // End offsets are measured from the base stream's length.
                Position = (baseStream.Length + offset);
                break;
            }
            return Position;
        }

        /// <summary>
        /// Reads one line into the buffer, keeping its terminator, and returns the number of bytes
        /// stored. A CR LF pair is taken together, and a lone CR also ends the line. For example,
        /// "ab\r\ncd" stores four bytes and returns 4. If the buffer fills just after a CR, the LF
        /// is left for the next call.
        /// </summary>
        internal int EnableAssembly(byte[] line) {
            int pos = 0;
            int b = 0;
            while ((pos < line.Length) && (b != -1)) {
                b = ReadByte();
                if (b == -1) {
                    break;
                }
                line[pos] = (byte) b;
                ++pos;
                if (b == (byte) '\r') {
                    b = Peek();
                    if ((b == (byte) '\n') && (pos < line.Length)) {
                        b = ReadByte();
                        line[pos] = (byte) b;
                        ++pos;
                    } else {
                        b = (int) ('\n');
                    }
                }
                if (b == (byte) '\n') {
                    break;
                }
            }
            return pos;
        }

        /// <summary>
        /// Returns the next byte without advancing. Outside the window, the base stream is read one
        /// byte and then moved back.
        /// </summary>
        public override int Peek() {
            int result = -1;
            if (cacheOffset < cacheLength) {
                result = cache[cacheOffset];
            } else {
                long tmp = baseStream.Position;
                result = baseStream.ReadByte();
                if (result != -1) {
                    baseStream.Position = tmp;
                }
            }
            return result;
        }

        Stream baseStream;

        byte[] cache;

        int cacheLength;

        int cacheOffset;

        long cacheStart;
    }
}
