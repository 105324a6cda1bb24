/*
 * Wraps another stream with a read-ahead window of up to 1024 bytes, and serves Read, ReadByte and
 * Peek from the window before going to the wrapped stream. childAddress is the wrapped-stream
 * position where the window starts, currentName the number of bytes the window holds and
 * categoryEnabled the offset inside it, so Position is childAddress plus categoryEnabled. Moving
 * outside the window seeks the wrapped stream and fills the window again. Write, WriteByte,
 * SetLength and Flush go straight to the wrapped stream and leave the window as it is.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class WindowSite : TeltanexManager
    {
        private Stream lockMap;
        /// <summary>
        /// Window buffer; only its first currentName bytes are valid.
        /// </summary>
        byte[] rootUri;
        private int currentName;
        private int categoryEnabled;
        private long childAddress;

        internal WindowSite(Stream lineAvailable)
        {
            lockMap = lineAvailable;
            categoryEnabled = 0;
            // The window starts at the wrapped stream's current position and is filled at once,
            // which moves the wrapped stream forward by up to 1024 bytes.
            childAddress = lineAvailable.Position;
            rootUri = new byte[DirectoryContext.activeManager];
            currentName = lineAvailable.Read(rootUri, 0, rootUri.Length);
        }

        public override long Length
        {
            get
            {
                // Reports the wrapped stream's length, not the size of the window.
                return lockMap.Length;
            }
        }

        public override long Position
        {
            get
            {
                return childAddress + categoryEnabled;
            }
            set
            {
                // Setting the same position does nothing. Inside the window only the offset
                // changes, e.g. a window that starts at 2048 and holds 1024 bytes turns 2500 into
                // offset 452.
                if (value != Position)
                {
                    // The window start itself needs no read; the offset is just reset.
                    if (value == childAddress)
                    {
                        categoryEnabled = 0;
                    }
                    else if (value < childAddress)
                    {
                        // If the start of a validation window is passed we need to read it
                        lockMap.Position = value;
                        childAddress = lockMap.Position;
                        categoryEnabled = 0;
                        currentName = lockMap.Read(rootUri, 0, rootUri.Length);
                    }
                    else if (value - childAddress < currentName)
                    {
                        // If we haven't exceeded the window length we just move in the window
                        categoryEnabled = (int)(value - childAddress);
                    }
                    else
                    {
                        // Otherwise we move the window forward to the desired position and read it.
                        lockMap.Position = value;
                        childAddress = lockMap.Position;
                        categoryEnabled = 0;
                        currentName = lockMap.Read(rootUri, 0, rootUri.Length);
                    }
                }
            }
        }

        public override bool CanRead
        {
            get { return lockMap.CanRead; }
        }

        public override bool CanWrite
        {
            get { return lockMap.CanWrite; }
        }

        public override bool CanSeek
        {
            get { return lockMap.CanSeek; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // if the data is in the buffer copy it out.

            int read = count < currentName - categoryEnabled ? count : currentName - categoryEnabled;
            // Copies what the window still holds, up to count, e.g. 300 left and count 500 copies
            // 300, leaving 200 for the wrapped stream.
            Array.Copy(rootUri, categoryEnabled, buffer, offset, read);
            categoryEnabled += read;
            count -= read;
            offset += read;

#pragma warning disable CS0219
            // Set whenever the wrapped stream has moved, so the window must restart where it now
            // is.
            bool repositionNeeded = false;

            // read the rest.
            if (count > 0)
            {
                // The rest comes straight from the wrapped stream, and read becomes the total
                // number of bytes given back.
                read += lockMap.Read(buffer, offset, count);
                repositionNeeded = true;
            }
            else
            {
                // If we've read to the end of the buffer we reset the buffer pointer
                if (categoryEnabled == currentName)
                {
                    // The window was used up exactly, so the wrapped stream is moved to the
                    // window's end before refilling.
                    lockMap.Position = childAddress + currentName;
                    repositionNeeded = true;
                }
            }
#pragma warning restore CS0219

            // Update the position
            if (repositionNeeded)
            {
                // Refills the window at the wrapped stream's position, which becomes the new
                // window start.
                childAddress = lockMap.Position;
                categoryEnabled = 0;
                currentName = lockMap.Read(rootUri, 0, rootUri.Length);
            }

            // return the total amount of bytes copied.
            return read;
        }

        public override int ReadByte()
        {
            //Load new data if required
            if (categoryEnabled == currentName)
            {
                // The window is used up, so the start moves forward by its size and the window is
                // filled again from there.
                childAddress += currentName;
                lockMap.Position = childAddress;
                categoryEnabled = 0;
                currentName = lockMap.Read(rootUri, 0, rootUri.Length);
            }

            // After a refill that got nothing, no bytes are left and -1 is returned.
            if (categoryEnabled < currentName)
            {
                return rootUri[categoryEnabled++];
            }
            else
            {
                return -1;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Goes to the wrapped stream at its own position; the window buffer is not updated.
            lockMap.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            lockMap.WriteByte(value);
        }

        public override void SetLength(long value)
        {
            lockMap.SetLength(value);
        }

        public override void Flush()
        {
            lockMap.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Every origin goes through the Position setter, so the window rules apply; End is
            // measured from the wrapped stream's length.
            switch (origin)
            {
                case SeekOrigin.End:
                    Position = lockMap.Length + offset;
                    break;
                case SeekOrigin.Current:
                    Position = Position + offset;
                    break;
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
            }
            return Position;
        }

        internal int CleanComponent(byte[] lineAvailable)
        {
            int index = 0;
            int current = 0;

            // Stops when the array is full as well as at a line end or at the end of data, and
            // returns the number of bytes stored.
            while (index < lineAvailable.Length && current != -1 && current != 10)
            {
                current = ReadByte();
                if (current == -1)
                {
                    break;
                }
                lineAvailable[index++] = (byte)current;

                if (current == 13)
                {
                    // After a CR, the LF is read only if there is room for it; a lone CR, or a
                    // full array, ends the line without reading the next byte.
                    current = Peek();
                    if (current == 10 && index < lineAvailable.Length)
                    {
                        current = ReadByte();
                        lineAvailable[index++] = (byte)current;
                    }
                    else
                    {
                        current = 10;
                    }
                }
                if (current == 10)
                {
                    break;
                }
            }
            return index;
        }

        public override int Peek()
        {
            int result = -1;

            // Takes the byte from the window while bytes remain; otherwise reads one byte from the
            // wrapped stream and moves it back, leaving the window unchanged.
            if (categoryEnabled < currentName)
            {
                result = rootUri[categoryEnabled];
            }
            else
            {
                long save = lockMap.Position;
                result = lockMap.ReadByte();
                if (result != -1)
                {
                    lockMap.Position = save;
                }
            }
            return result;
        }
    }
}
