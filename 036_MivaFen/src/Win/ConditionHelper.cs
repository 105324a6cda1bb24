/*
 * Wraps another stream with a 64 KiB read-ahead buffer, so byte-by-byte reads, peeks and short
 * moves inside the buffered window do not touch the wrapped stream. The buffer mirrors the wrapped
 * stream from a recorded start offset. The logical position is that offset plus a cursor into the
 * buffer, and the wrapped stream normally sits just past the buffered bytes. Reads, seeks and line
 * reads move the cursor, and they refill the buffer whenever it runs out or a target falls outside
 * it.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Win
{
    internal class ConditionHelper : PdfStream
    {
        /// <summary>
        /// The wrapped stream; after every refill its position is right after the buffered bytes,
        /// which Read and Peek rely on when they go past the buffer.
        /// </summary>
        private Stream valuesCount;
        private byte[] activePropStore = null;
        /// <summary>
        /// Number of valid bytes in the buffer, as returned by the last fill; zero at the end of
        /// the wrapped stream.
        /// </summary>
        private int currentSession = 0;
        /// <summary>
        /// Cursor into the buffer, kept between zero and the valid-byte count.
        /// </summary>
        private int urlInstance = 0;
        /// <summary>
        /// Offset in the wrapped stream that the buffer's first byte came from.
        /// </summary>
        private long lastLog = 0;
        internal ConditionHelper(Stream nextWrapper)
        {
            this.valuesCount = nextWrapper;
            this.urlInstance = 0;
            this.lastLog = nextWrapper.Position;
            this.activePropStore = new byte[0x10000];
            // The buffer starts at the wrapped stream's position at construction, not at zero, and
            // is filled at once so the first read comes from memory.
            currentSession = nextWrapper.Read(activePropStore, 0, activePropStore.Length);
        }
        public override long Length
        {
            get { return valuesCount.Length; }
        }
        public override long Position
        {
            get
            {
                return this.lastLog + urlInstance;
            }
            set
            {
                if (value != this.Position)
                {
                    if (value == lastLog)
                    {
                        urlInstance = 0;
                        return;
                    }
                    // This check comes before the in-window test because a target behind the
                    // buffer start gives a negative difference, which would otherwise pass that
                    // test and be used as an index.
                    if (value < lastLog)
                    {
                        valuesCount.Position = value;
                        lastLog = valuesCount.Position;
                        urlInstance = 0;
                        currentSession = valuesCount.Read(activePropStore, 0, activePropStore.Length);
                        return;
                    }
                    // Example: buffer start 1000 with 500 valid bytes; a target of 1200 only moves
                    // the cursor to 200, while 1500 or beyond seeks the wrapped stream and refills
                    // from there.
                    if ((value - lastLog) < currentSession)
                    {
                        urlInstance = (int)(value - lastLog);
                    }
                    else
                    {
                        valuesCount.Position = value;
                        lastLog = valuesCount.Position;
                        urlInstance = 0;
                        currentSession = valuesCount.Read(activePropStore, 0, activePropStore.Length);
                    }
                }
            }
        }
        public override bool CanRead
        {
            get { return valuesCount.CanRead; }
        }
        public override bool CanWrite
        {
            get { return valuesCount.CanWrite; }
        }
        public override bool CanSeek
        {
            get { return valuesCount.CanSeek; }
        }
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Takes as much as it can from the buffer first: with 100 valid bytes, cursor 90 and
            // count 30, ten bytes are copied here and twenty must come from the wrapped stream.
            int lastTemplate = (count < (currentSession - urlInstance)) ? count : (currentSession - urlInstance);
            Array.Copy(this.activePropStore, urlInstance, buffer, offset, lastTemplate);
            urlInstance += lastTemplate;
            count -= lastTemplate;
            offset += lastTemplate;
            bool threadState = false;
            if (count > 0)
            {
                // The wrapped stream already stands just past the buffer, so the rest goes
                // straight into the caller's array; the total is short if that stream returns
                // fewer bytes.
                lastTemplate += valuesCount.Read(buffer, offset, count);
                threadState = true;
            }
            else if (urlInstance == currentSession)
            {
                // When a request ends exactly at the buffer's end, the buffer is refilled now, so
                // the next read starts on fresh data.
                valuesCount.Position = lastLog + currentSession;
                threadState = true;
            }
            if (threadState)
            {
                lastLog = valuesCount.Position;
                urlInstance = 0;
                currentSession = valuesCount.Read(activePropStore, 0, activePropStore.Length);
            }
            return lastTemplate;
        }
        public override int ReadByte()
        {
            // When the buffer is exhausted, the next window starts right after it; at the end of
            // the stream the fill returns zero, so -1 comes back on every later call.
            if (urlInstance == currentSession)
            {
                lastLog += currentSession;
                valuesCount.Position = lastLog;
                urlInstance = 0;
                currentSession = valuesCount.Read(this.activePropStore, 0, this.activePropStore.Length);
            }
            if (urlInstance < currentSession)
            {
                return activePropStore[urlInstance++];
            }
            return -1;
        }
        /// <summary>
        /// Writes, length changes and flushes go straight to the wrapped stream; the buffer, its
        /// start offset and the cursor are left as they are.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            valuesCount.Write(buffer, offset, count);
        }
        public override void WriteByte(byte value)
        {
            valuesCount.WriteByte(value);
        }
        public override void SetLength(long value)
        {
            valuesCount.SetLength(value);
        }
        public override void Flush()
        {
            valuesCount.Flush();
        }
        /// <summary>
        /// Each origin becomes an absolute target for the Position setter, so the same buffer rules
        /// apply; End counts from the wrapped stream's length, and an unknown origin leaves the
        /// position unchanged.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position = (Position + offset);
                    break;
                case SeekOrigin.End:
                    {
                        Position = (valuesCount.Length + offset);
                        break;
                    }
                default:
                    break;
            }
            return Position;
        }
        /// <summary>
        /// Reads one line into the array and returns the bytes stored, terminator included; a line
        /// ends at LF, CR or CR LF, at end of stream, or when the array is full. For "ab\r\ncd" a
        /// 10-byte array gets a, b, CR, LF and 4 is returned; a 3-byte array gets a, b, CR, and the
        /// LF comes back alone on the next call.
        /// </summary>
        internal int DeleteProcess(byte[] nextWrapper)
        {
            int lockList = 0;
            int optionsHandle = 0;
            while (lockList < nextWrapper.Length && optionsHandle != -1)
            {
                optionsHandle = ReadByte();
                if (optionsHandle == -1)
                {
                    break;
                }
                nextWrapper[lockList] = (byte)optionsHandle;
                lockList++;
                if (optionsHandle == 0xd)
                {
                    // Peek checks the following byte without consuming it, so a lone CR leaves the
                    // next line intact.
                    optionsHandle = Peek();
                    if (optionsHandle == 10 && lockList < nextWrapper.Length)
                    {
                        optionsHandle = ReadByte();
                        nextWrapper[lockList] = (byte)optionsHandle;
                        lockList++;
                    }
                    else
                    {
                        // A CR not followed by LF, or with no room left for the LF, still ends
                        // the line, and the next byte is left unread.
                        optionsHandle = 10;
                    }
                }
                if (optionsHandle == 10)
                {
                    break;
                }
            }
            return lockList;
        }
        /// <summary>
        /// Returns the next byte without advancing; past the buffer it reads one byte from the
        /// wrapped stream and moves that stream back, so the next refill still starts at that byte.
        /// </summary>
        public override int Peek()
        {
            int optionsHandle = -1;
            if (urlInstance < currentSession)
            {
                optionsHandle = activePropStore[urlInstance];
            }
            else
            {
                long wrapperDisposed = valuesCount.Position;
                optionsHandle = valuesCount.ReadByte();
                if (optionsHandle != -1)
                {
                    valuesCount.Position = wrapperDisposed;
                }
            }
            return optionsHandle;
        }
    }
}
