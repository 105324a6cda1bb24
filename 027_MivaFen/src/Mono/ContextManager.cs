/*
 * Wraps a stream with a 64 KiB read-ahead window. generatorInstance is the underlying position of
 * the window's first byte, propStoreSet is how many bytes the window holds, and cancelToken is the
 * read offset inside it, so Position is start plus offset. Reads, peeks and seeks that land inside
 * the window are served from memory; anything outside refills the window from the wrapped stream.
 * Write, WriteByte, SetLength and Flush go straight to the wrapped stream and leave the window as
 * it is.
 */
using System;
using System.IO;
using MivaFen.Core;
namespace MivaFen.Mono 
{
    internal class ContextManager : PdfStream
    {
        #region Members...
        
        /// <summary>
        /// After each fill, the wrapped stream's own position sits at the end of the window, ahead
        /// of this stream's Position.
        /// </summary>
        private Stream childSyncObject;
        private byte[] pathMap;
        /// <summary>
        /// Count of valid bytes in pathMap. It is below 65536 near the end of the data and 0 once
        /// the end is reached.
        /// </summary>
        private int propStoreSet;
        /// <summary>
        /// Offset of the next unread byte in pathMap. It stays between 0 and propStoreSet.
        /// </summary>
        private int cancelToken;
        private long generatorInstance;
        #endregion

        #region Constructors...
        
        internal ContextManager(Stream parentUserData)
        {
            childSyncObject = parentUserData;
            cancelToken = 0;
            // The first window is filled right away, so the wrapped stream must already be
            // positioned where reading should begin.
            generatorInstance = parentUserData.Position;
            pathMap = new byte[65536]; //64K
            propStoreSet = parentUserData.Read(pathMap, 0, pathMap.Length);
        }
        #endregion

        #region Properties...
        
        public override long Length
        {
            get { return childSyncObject.Length; }
        }
        
        public override long Position
        {
            get
            {
                return generatorInstance + cancelToken;
            }
            set
            {
                // Example: a window starting at 1000 holding 65536 bytes. Setting 1200 only moves
                // the offset to 200. Setting 900 refills from 900. Setting 70000 gives 69000,
                // which is at least 65536, so it refills from 70000.
                if (value != Position)
                {
                    if (value == generatorInstance)
                    {
                        cancelToken = 0;
                    }
                    else if (value < generatorInstance)
                    {
                        childSyncObject.Position = value;
                        // The new window start is read back from the wrapped stream instead of
                        // copied from value.
                        generatorInstance = childSyncObject.Position;
                        cancelToken = 0;
                        propStoreSet = childSyncObject.Read(pathMap, 0,
                            pathMap.Length);
                    }
                    else if (value - generatorInstance < propStoreSet)
                    {
                        cancelToken = (int)(value - generatorInstance);
                    }
                    else
                    {
                        childSyncObject.Position = value;
                        generatorInstance = childSyncObject.Position;
                        cancelToken = 0;
                        propStoreSet = childSyncObject.Read(pathMap, 0,
                            pathMap.Length);
                    }
                }
            }
        }
        
        public override bool CanRead
        {
            get { return childSyncObject.CanRead; }
        }
        
        public override bool CanWrite
        {
            get { return childSyncObject.CanWrite; }
        }
        
        public override bool CanSeek
        {
            get { return childSyncObject.CanSeek; }
        }
        #endregion

        #region Methods...

        public override int Read(byte[] buffer, int offset, int count)
        {
            // Copies the smaller of the requested count and the bytes left in the window.
            int length = count < propStoreSet - cancelToken ?
                count : propStoreSet - cancelToken;
            Array.Copy(pathMap, cancelToken, buffer, offset, length);
            cancelToken += length;
            count -= length;
            offset += length;
            bool update = false;
            if (count > 0)
            {
                // Any remainder is read straight from the wrapped stream into the caller's buffer,
                // and the window is refilled after it. Example: 10 bytes left and count 50 copies
                // 10, reads up to 40 directly, then refills.
                length += childSyncObject.Read(buffer, offset, count);
                update = true;
            }
            else if (cancelToken == propStoreSet)
            {
                // When a read ends exactly at the window's end, the wrapped stream is moved to the
                // next byte and refilled, so the following call has data ready.
                childSyncObject.Position = generatorInstance + propStoreSet;
                update = true;
            }
            if (update)
            {
                generatorInstance = childSyncObject.Position;
                cancelToken = 0;
                propStoreSet = childSyncObject.Read(pathMap, 0,
                    pathMap.Length);
            }
            // The result counts both the window bytes and the bytes read directly, and can be less
            // than count at the end of the data.
            return length;
        }
        
        public override int ReadByte()
        {
            // An exhausted window is refilled from its end. At the end of the data the fill yields
            // 0 bytes, so -1 comes back.
            if (cancelToken == propStoreSet)
            {
                generatorInstance += propStoreSet;
                childSyncObject.Position = generatorInstance;
                cancelToken = 0;
                propStoreSet = childSyncObject.Read(pathMap, 0,
                    pathMap.Length);
            }
            if (cancelToken < propStoreSet)
            {
                return pathMap[cancelToken++];
            }
            return -1;
        }
        
        public override void Write(byte[] buffer, int offset, int count)
        {
            childSyncObject.Write(buffer, offset, count);
        }
        
        public override void WriteByte(byte value)
        {
            childSyncObject.WriteByte(value);
        }
        
        public override void SetLength(long value)
        {
            childSyncObject.SetLength(value);
        }
        
        public override void Flush()
        {
            childSyncObject.Flush();
        }
        
        public override long Seek(long offset, SeekOrigin origin)
        {
            // Every origin goes through the Position setter, so seeks within the window cost no
            // I/O.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    this.Position = offset;
                    break;
                
                case SeekOrigin.Current:
                    this.Position = this.Position + offset;
                    break;
                
                case SeekOrigin.End:
                    // End-relative seeks add the offset, so a negative offset counts back
                    // from the end.
                    this.Position = childSyncObject.Length + offset;
                    break;
            }
            return Position;
        }

        /// <summary>
        /// Reads one line including its terminator into the buffer and returns the byte count. A
        /// lone CR also ends the line, and CR LF is kept as two bytes. A buffer that fills before a
        /// terminator ends the read early, and if a CR lands in the last slot, the following LF
        /// is left unread.
        /// </summary>
        internal int SplitComponent(byte[] parentUserData)
        {
            int i = 0;
            int c = 0;
            while (i < parentUserData.Length && c != -1)
            {
                c = ReadByte();
                parentUserData[i] = (byte)c;
                i++;
                if (c == 13)
                {
                    // Peeking keeps the byte after a lone CR unread for the next line.
                    c = Peek();
                    if (c == 10 && i < parentUserData.Length)
                    {
                        c = ReadByte();
                        parentUserData[i] = (byte)c;
                        i++;
                    }
                    else
                    {
                        // Forcing c to 10 makes the check below end the line after a lone CR.
                        c = 10;
                    }
                }
                if (c == 10)
                {
                    break;
                }
            }
            return i;
        }
        
        /// <summary>
        /// Looks at the next byte without advancing. Outside the window it reads one byte from the
        /// wrapped stream and moves that stream back when a byte was returned.
        /// </summary>
        public override int Peek()
        {
            int output = -1;
            if (cancelToken < propStoreSet)
            {
                output = pathMap[cancelToken];
            }
            else
            {
                long pos = childSyncObject.Position;
                output = childSyncObject.ReadByte();
                if (output != -1)
                {
                    childSyncObject.Position = pos;
                }
            }
            return output;
        }
        #endregion
    }
}
