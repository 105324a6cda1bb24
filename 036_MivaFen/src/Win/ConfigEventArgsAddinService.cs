/*
 * Wraps a base stream with a 65536-byte read-ahead window, so byte-wise reads, peeks and short
 * seeks are served from memory instead of the base stream. The window is described by where it
 * starts in the base stream, how many valid bytes it holds and the read offset inside it, and
 * Position is window start plus read offset. Read and ReadByte consume the window and reload it
 * once it is used up. Seeks outside the window move the base stream and reload. Writes, SetLength
 * and Flush go straight to the base stream without touching the window.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// Stream wrapper that buffers reads from an underlying stream.
    /// </summary>
    internal class ConfigEventArgsAddinService : PdfStream
    {
        /// <summary>
        /// Base stream; after each refill its position sits at the window's end (window start plus
        /// valid byte count), which Read relies on when it continues reading directly from it.
        /// </summary>
        private Stream variableEnabled;
        /// <summary>
        /// Window buffer, refilled in place; only the first propStoreInitialized bytes are valid.
        /// </summary>
        private byte[] currentOutput;
        /// <summary>
        /// Count of valid bytes in the window; a refill that returns 0 means the base stream is
        /// exhausted, which makes ReadByte return -1.
        /// </summary>
        private int propStoreInitialized;
        /// <summary>
        /// Read offset inside the window, from 0 up to propStoreInitialized.
        /// </summary>
        private int activeManager;
        /// <summary>
        /// Base-stream position of the window's first byte.
        /// </summary>
        private long parentCaption;

        /// <summary>
        /// ConfigEventArgsAddinService constructor.
        /// </summary>
        /// <param name="uriHeader">Base stream.</param>
        internal ConfigEventArgsAddinService(Stream uriHeader)
        {
            variableEnabled = uriHeader;
            activeManager = 0;
            parentCaption = uriHeader.Position;
            currentOutput = new byte[65536];
            // Fills the first window at once, so the base stream must already be positioned where
            // reading should begin.
            propStoreInitialized = uriHeader.Read(currentOutput, 0, currentOutput.Length);
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override long Length
        {
            get { return variableEnabled.Length; }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override long Position
        {
            get
            {
                // The base stream's own position is normally further ahead, at the window's end,
                // so it is not this stream's position.
                return (parentCaption + activeManager);
            }
            set
            {
                if (value != Position)
                {
                    // Targets inside the current window only move the read offset; anything else
                    // moves the base stream and reloads. Example: a window starting at 1000 and
                    // holding 500 bytes turns 1200 into offset 200, while 900 or 1500 both reseek
                    // and reload.
                    if (value == parentCaption)
                    {
                        activeManager = 0;
                    }
                    else if (value < parentCaption)
                    {
                        variableEnabled.Position = value;
                        parentCaption = variableEnabled.Position;
                        activeManager = 0;
                        propStoreInitialized = variableEnabled.Read(currentOutput, 0, currentOutput.Length);
                    }
                    else if ((value - parentCaption) < propStoreInitialized)
                    {
                        activeManager = (int)(value - parentCaption);
                    }
                    else
                    {
                        variableEnabled.Position = value;
                        parentCaption = variableEnabled.Position;
                        activeManager = 0;
                        propStoreInitialized = variableEnabled.Read(currentOutput, 0, currentOutput.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override bool CanRead
        {
            get { return variableEnabled.CanRead; }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override bool CanWrite
        {
            get { return variableEnabled.CanWrite; }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override bool CanSeek
        {
            get { return variableEnabled.CanSeek; }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int result;
            // Takes as much as possible from the window first: the smaller of the request and the
            // bytes left in it.
            result = ((count < (propStoreInitialized - activeManager)) ? count : (propStoreInitialized - activeManager));

            Array.Copy(currentOutput, activeManager, buffer, offset, result);
            activeManager += result;
            count -= result;
            offset += result;

            bool updatepos = false;

            // The remainder is read straight from the base stream into the caller's array, and the
            // window is then rebuilt after those bytes. Example: with 10 bytes left, a count of 30
            // copies 10 from the window and 20 from the base stream.
            if (count > 0)
            {
                result += variableEnabled.Read(buffer, offset, count);
                updatepos = true;
            }
            else if (activeManager == propStoreInitialized)
            {
                // When the request exactly used up the window, the next block is loaded now so the
                // next Read or ReadByte starts on fresh data.
                variableEnabled.Position = parentCaption + propStoreInitialized;
                updatepos = true;
            }

            if (updatepos)
            {
                parentCaption = variableEnabled.Position;
                activeManager = 0;
                propStoreInitialized = variableEnabled.Read(currentOutput, 0, currentOutput.Length);
            }

            return result;
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override int ReadByte()
        {
            // Window used up: the next window starts right after it, and a refill of 0 bytes leads
            // to -1 below.
            if (activeManager == propStoreInitialized)
            {
                parentCaption += propStoreInitialized;
                variableEnabled.Position = parentCaption;
                activeManager = 0;
                propStoreInitialized = variableEnabled.Read(currentOutput, 0, currentOutput.Length);
            }

            if (activeManager < propStoreInitialized)
                return currentOutput[activeManager++];
            else
                return -1;
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            // Writes bypass the window, so bytes already buffered are not updated by them.
            variableEnabled.Write(buffer, offset, count);
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void WriteByte(byte value)
        {
            variableEnabled.WriteByte(value);
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void SetLength(long value)
        {
            variableEnabled.SetLength(value);
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void Flush()
        {
            variableEnabled.Flush();
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            // Every origin is turned into an absolute position and sent through the Position
            // setter, so the window logic decides whether the base stream is touched.
            switch (origin)
            {
                case SeekOrigin.Begin:

                    Position = offset;

                    break;
                case SeekOrigin.Current:

                    Position = Position + offset;

                    break;
                case SeekOrigin.End:

                    // A negative offset from End moves backward.
                    Position = variableEnabled.Length + offset;

                    break;
            }

            return Position;
        }

        /// <summary>
        /// Reads a line from the file and returns number of bytes read in a specified array.
        /// </summary>
        /// <param name="buffer">Array of bytes to fill with data read from the file.</param>
        /// <returns>Number of bytes actually filled in an array.</returns>
        internal int ExtractQueue(byte[] buffer)
        {
            int bytesRead = 0;
            int value = 0;

            // Collects one line and stops after LF, after a lone CR, when ReadByte returns -1 or
            // when the array is full; the terminator bytes stay in the result.
            while (bytesRead < buffer.Length && value != -1)
            {
                value = ReadByte();
                buffer[bytesRead] = (byte)value;
                bytesRead++;

                if (value == 13)
                {
                    // CR followed by LF is taken as one terminator; if the LF does not fit or the
                    // next byte is something else, value is set to 10 only to end the loop, and
                    // that byte stays unread.
                    value = Peek();

                    if (value == 10 && bytesRead < buffer.Length)
                    {
                        value = ReadByte();  // read line feed
                        buffer[bytesRead] = (byte)value;
                        bytesRead++;
                    }
                    else
                    {
                        value = 10;
                    }
                }

                if (value == 10)
                    break;
            }

            return bytesRead;
        }
    
        /// <summary>
        /// Inherited.
        /// </summary>
        public override int Peek()
        {
            int result = -1;

            // Serves the next byte from the window when one is left; otherwise reads one byte from
            // the base stream and moves it back, so the window state stays valid.
            if (activeManager < propStoreInitialized)
            {
                result = currentOutput[activeManager];
            }
            else
            {
                long initialPosition = variableEnabled.Position;

                result = variableEnabled.ReadByte();

                if (result != -1)
                {
                    variableEnabled.Position = initialPosition;
                }
            }

            return result;
        }
    }
}
