/*
 * Wraps a readable stream with a 64 KiB read-ahead buffer so that sequential byte reads, peeks and
 * line reads are mostly served from memory. The buffer mirrors a window of the underlying stream
 * that starts at a recorded base offset, and a cursor into it gives the logical Position. Reads
 * and seeks inside the window only move the cursor. Leaving the window repositions the underlying
 * stream and refills the buffer. Writes, SetLength and Flush go straight to the underlying stream
 * without touching the buffer state.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents stream with in memory read buffer, will start reading 64k at the time, but non any write operations.
    /// Seek will set new baseStream position and allocate new buffer, because it is performance heavy use stream directly for any random access.
    /// Write and SetLength call baseStream implementation.
    /// </summary>
    internal class ConditionSite : MivaFen.Core.PdfStream
    {
        /// <summary>
        /// Underlying stream that all refills, direct reads and writes go through.
        /// </summary>
        private Stream urlPosition;

        /// <summary>
        /// Read-ahead buffer; only its first childNames bytes are valid.
        /// </summary>
        private byte[] namesCount;

        /// <summary>
        /// Number of valid bytes in the buffer. It is 0 once a refill hits end of stream.
        /// </summary>
        private int childNames;

        /// <summary>
        /// Cursor into the buffer, kept between 0 and childNames.
        /// </summary>
        private int windowMap;

        /// <summary>
        /// Underlying stream offset that buffer index 0 corresponds to.
        /// </summary>
        private long versionCache;
        
        internal ConditionSite(Stream lastFont) : base()
        {
            this.urlPosition = lastFont;
            this.windowMap = 0;
            // Captured before the read, so buffer index 0 maps to the stream's starting position.
            this.versionCache = lastFont.Position;
            this.namesCount = new byte[1024 * 64];
            this.childNames = lastFont.Read(this.namesCount, 0, this.namesCount.Length);
        }

        public override long Length
        {
            get
            {
                return this.urlPosition.Length;
            }
        }

        public override long Position
        {
            get
            {
                // For example, a base of 1000 and a cursor of 40 give position 1040.
                return this.versionCache + this.windowMap;

            }
            set
            {
                if (value != this.Position)
                {
                    // Jumping back to the window start needs only a cursor reset, with no refill.
                    if (value == this.versionCache)
                    {
                        this.windowMap = 0;
                    }
                    else if (value < this.versionCache)
                    {

                        // Any target before the window forces a reposition and a fresh 64 KiB read
                        // starting at the target.
                        this.urlPosition.Position = value;
                        this.versionCache = this.urlPosition.Position;
                        this.windowMap = 0;
                        this.childNames = this.urlPosition.Read(this.namesCount, 0, this.namesCount.Length);
                    }
                    else if (value - this.versionCache < this.childNames)
                    {
                        this.windowMap = (int)(value - this.versionCache);
                    }
                    else
                    {
                        this.urlPosition.Position = value;
                        this.versionCache = this.urlPosition.Position;
                        this.windowMap = 0;
                        this.childNames = this.urlPosition.Read(this.namesCount, 0, this.namesCount.Length);
                    }
                }
            }
        }

        public override bool CanRead
        {
            get
            {
                return this.urlPosition.CanRead;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return this.urlPosition.CanWrite;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return this.urlPosition.CanSeek;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Copy at most what remains in the buffer.
            int bytesRead = count < this.childNames - this.windowMap ? count : this.childNames - this.windowMap;
            Array.Copy(this.namesCount, this.windowMap, buffer, offset, bytesRead);
            this.windowMap += bytesRead;
            count -= bytesRead;
            offset += bytesRead;
            bool refill = false;
            if (count > 0)
            {
                // Any shortfall is read directly from the underlying stream, which already sits at
                // base plus childNames after the last fill.
                bytesRead += this.urlPosition.Read(buffer, offset, count);
                refill = true;
            }
            else if (this.windowMap == this.childNames)
            {
                // Buffer consumed exactly: move past it so the refill below continues from the
                // next unbuffered byte.
                this.urlPosition.Position = this.versionCache + this.childNames;
                refill = true;
            }
            if (refill)
            {
                // After either branch the buffer is reloaded from wherever the underlying stream
                // now stands.
                this.versionCache = this.urlPosition.Position;
                this.windowMap = 0;
                this.childNames = this.urlPosition.Read(this.namesCount, 0, this.namesCount.Length);
            }
            return bytesRead;
        }

        public override int ReadByte()
        {
            if (this.windowMap == this.childNames)
            {
                // Advance the window by the bytes just consumed. At end of stream childNames is 0,
                // so the base stays put and -1 is returned.
                this.versionCache += this.childNames;
                this.urlPosition.Position = this.versionCache;
                this.windowMap = 0;
                this.childNames = this.urlPosition.Read(this.namesCount, 0, this.namesCount.Length);
            }
            if (this.windowMap < this.childNames)
            {
                return this.namesCount[this.windowMap++];
            }

            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // The buffer fields are left as they are, while the underlying stream's position
            // moves.
            this.urlPosition.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            this.urlPosition.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            this.urlPosition.SetLength(value);
        }

        public override void Flush()
        {
            this.urlPosition.Flush();
        }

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
                    // The offset is added to the end: Length + offset.
                    this.Position = this.urlPosition.Length + offset;
                    break;
            }
            // Reports the logical position after the setter has either moved the cursor or
            // refilled.
            return this.Position;
        }

        /// <summary>
        /// Copies one line into the array, including its terminator, and returns the byte count. CR
        /// LF stores both bytes. A lone CR ends the line without consuming the following byte.
        /// Reading also stops when the array is full or the stream ends.
        /// </summary>
        internal int OrderTemplate(byte[] lastFont)
        {
            int index = 0;
            int current = 0;
            while (index < lastFont.Length && current != -1)
            {
                current = this.ReadByte();
                if (current == -1)
                    break;
                lastFont[index] = (byte)current;
                ++index;
                if (current == 13)
                {
                    current = this.Peek();
                    // If the CR fills the array, a following LF is left unread and the line still
                    // ends.
                    if (current == 10 && index < lastFont.Length)
                    {
                        current = this.ReadByte();
                        lastFont[index] = (byte)current;
                        ++index;
                    }
                    else
                        current = 10;
                }
                if (current == 10)
                    break;
            }
            return index;
        }


        /// <summary>
        /// Returns the next byte without advancing. Outside the buffer it reads one byte directly
        /// and restores the underlying position, unless that read hit end of stream.
        /// </summary>
        public override int Peek()
        {
            int num = -1;
            if (this.windowMap < this.childNames)
            {
                num = this.namesCount[this.windowMap];
            }
            else
            {
                long currentPosition = this.urlPosition.Position;
                num = this.urlPosition.ReadByte();
                if (num != -1)
                {
                    this.urlPosition.Position = currentPosition;
                }
                
            }
            return num;
        }
    }
}
