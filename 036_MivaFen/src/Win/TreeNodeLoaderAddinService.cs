/*
 * Provides an in-memory growable stream that keeps its bytes in a list of fixed 1024-byte chunks
 * instead of one contiguous array, so growing appends chunks and never copies existing data. A
 * byte at position p lives in chunk p / 1024 at offset p % 1024, and Read, Write, Peek and
 * ReadByte locate data this way and split copies at chunk boundaries. Length and position are
 * separate fields, and the chunk list may hold more capacity than the length. Clone shares the
 * chunks with a new reader, while WriteTo and DisableToolbar flatten the contents.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;

namespace MivaFen.Win
{
    /// <summary>
    /// Memory buffer stream optimized for pdf stream randomized access.
    /// </summary>
    internal class TreeNodeLoaderAddinService : PdfStream
    {
        /// <summary>
        /// Fixed length of a buffer.
        /// </summary>
        internal const int currentName = 1024; //1 kb

        /// <summary>
        /// Chunk list; every entry is currentName bytes long, so capacity is Count times
        /// currentName.
        /// </summary>
        private List<byte[]> parentOutput;
        /// <summary>
        /// Logical length in bytes; may be less than the chunk capacity.
        /// </summary>
        private long keywordsCollection;
        /// <summary>
        /// Current position; Seek keeps it between 0 and the length, and the Position setter and
        /// SetLength cap it at the length.
        /// </summary>
        private long versionToken;

        /// <summary>
        /// TreeNodeLoaderAddinService constructor.
        /// </summary>
        internal TreeNodeLoaderAddinService()
        {
            // Starts with one empty chunk and zero length, so the first writes need no allocation.
            parentOutput = new List<byte[]>();
            parentOutput.Add(new byte[currentName]);
            versionToken = 0;
            keywordsCollection = 0;
        }

        /// <summary>
        /// Buffer content collection. Collection member member represents a buffer part.
        /// </summary>
        internal List<byte[]> UnregisterCondition
        {
            get { return parentOutput; }
        }

        /// <summary>
        /// Gets a value indicating the number of bytes in the buffer.
        /// </summary>
        public override long Length
        {
            get { return keywordsCollection; }
        }

        /// <summary>
        /// Gets or sets the value that indicates the current position in the buffer
        /// </summary>
        public override long Position
        {
            get
            {
                return versionToken;
            }
            set
            {
                // With zero length the assignment is ignored; otherwise values past the end are
                // clamped to the length.
                if (keywordsCollection > 0)
                {
                    versionToken = (value > keywordsCollection) ? keywordsCollection : value;
                }
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether the buffer allows reding.
        /// </summary>
        public override bool CanRead
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether the buffer allows writing.
        /// </summary>
        public override bool CanWrite
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a Boolean value indicating whether the buffer supports seeking.
        /// </summary>
        public override bool CanSeek
        {
            get { return true; }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if ((keywordsCollection == 0) || (versionToken == keywordsCollection))
                return 0;

            // Example: position 2500 is chunk 2, offset 452.
            int partIndex = (int)(versionToken / currentName);

            int partOffset = (int)(versionToken - (partIndex * currentName));

            // Never reads past the length, so a request larger than what remains is shortened.
            int readCount = (int)Math.Min(keywordsCollection - versionToken, count);

            // A read that fits in the current chunk is one copy; otherwise the chunk's tail is
            // copied, then whole or partial following chunks. Example: position 1000 and 100 bytes
            // copy 24 bytes from chunk 0 and 76 from chunk 1.
            if (readCount <= (currentName - partOffset))
            {

                Array.Copy(parentOutput[partIndex], partOffset, buffer, offset, readCount);
            }
            else
            {
                Array.Copy(parentOutput[partIndex], partOffset, buffer, offset, currentName - partOffset);
                offset += currentName - partOffset;
                partIndex++;

                int remainingBytes = readCount - (currentName - partOffset);

                while (remainingBytes > 0)
                {
                    int partialReadCount = Math.Min(remainingBytes, currentName);

                    Array.Copy(parentOutput[partIndex], 0, buffer, offset, partialReadCount);
                    offset += partialReadCount;
                    partIndex++;
                    remainingBytes -= partialReadCount;
                }
            }

            versionToken += readCount;

            return readCount;
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override int ReadByte()
        {
            // Chunk and offset are taken from the position before it advances.
            if (versionToken == keywordsCollection)
                return -1;

            int partIndex = (int)(versionToken / currentName);

            int partOffset = (int)(versionToken - (partIndex * currentName));

            versionToken++;

            return parentOutput[partIndex][partOffset];
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
                return;

            // Adds enough chunks to cover position plus count, rounding up. Example: one chunk,
            // position 1000, count 2000 needs 1976 more bytes, so 2 chunks are added for 3072
            // bytes of capacity.
            if ((versionToken + count) > (parentOutput.Count * currentName))
            {
                long required = (versionToken + count) - (parentOutput.Count * currentName);
                long parts = (required + currentName - 1) / currentName;

                for (int i = 0; i < parts; i++)
                    parentOutput.Add(new byte[currentName]);
            }

            int partIndex = (int)(versionToken / currentName);

            int partOffset = (int)(versionToken - (partIndex * currentName));

            // The copy is split at chunk boundaries the same way as in Read.
            if (count <= (currentName - partOffset))
            {
                Array.Copy(buffer, offset, parentOutput[partIndex], partOffset, count);
            }
            else
            {
                Array.Copy(buffer, offset, parentOutput[partIndex], partOffset, currentName - partOffset);
                offset += (currentName - partOffset);
                partIndex++;

                int remainingBytes = count - (currentName - partOffset);

                while (remainingBytes > 0)
                {
                    int partialCount = Math.Min(remainingBytes, currentName);

                    Array.Copy(buffer, offset, parentOutput[partIndex], 0, partialCount);
                    offset += partialCount;
                    partIndex++;
                    remainingBytes -= partialCount;
                }
            }

            versionToken += count;

            // Length only grows here; overwriting bytes inside the current length leaves it
            // unchanged.
            if (versionToken > keywordsCollection)
                keywordsCollection = versionToken;
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void WriteByte(byte value)
        {
            // At exactly full capacity a new chunk is appended holding the byte; otherwise the
            // byte overwrites its slot in an existing chunk.
            if (versionToken == (parentOutput.Count * currentName))
            {
                byte[] buffer = new byte[currentName];
                buffer[0] = value;
                parentOutput.Add(buffer);
            }
            else
            {
                int partIndex = (int)(versionToken / currentName);

                int partOffset = (int)(versionToken - partIndex * currentName);

                parentOutput[partIndex][partOffset] = value;
            }

            versionToken++;

            if (versionToken > keywordsCollection)
                keywordsCollection = versionToken;
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void SetLength(long value)
        {
            // Chunk count is rounded up: 1025 bytes need 2 chunks and 0 bytes need none, so the
            // list can become empty, and later writes add chunks back.
            long requiredBuffers = (value + currentName - 1) / currentName;

            if (requiredBuffers >= parentOutput.Count)
            {
                requiredBuffers -= parentOutput.Count;

                for (int i = 0; i < requiredBuffers; i++)
                    parentOutput.Add(new byte[currentName]);
            }
            else
            {
                for (int i = parentOutput.Count - 1; i >= requiredBuffers; i--)
                    parentOutput.RemoveAt(i);
            }

            keywordsCollection = value;

            // Shrinking pulls the position back to the new end.
            if (versionToken > keywordsCollection)
                versionToken = keywordsCollection;
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void Flush()
        {

        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override long Seek(long offset, System.IO.SeekOrigin origin)
        {
            switch (origin)
            {
                case SeekOrigin.Begin:

                    versionToken = offset;

                    break;
                case SeekOrigin.Current:

                    versionToken += offset;

                    break;
                case SeekOrigin.End:

                    // SeekOrigin.End adds the offset, so a negative offset moves back from
                    // the end.
                    versionToken = keywordsCollection + offset;

                    break;
            }

            // The result is clamped to 0 through the length, so a seek never moves past the data.
            if (versionToken < 0)
                versionToken = 0;

            if (versionToken > keywordsCollection)
                versionToken = keywordsCollection;

            return versionToken;
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override int Peek()
        {
            // Returns the byte at the position without advancing.
            if (versionToken == keywordsCollection)
                return -1;

            int partIndex = (int)(versionToken / currentName);

            int partOffset = (int)(versionToken - (partIndex * currentName));

            return parentOutput[partIndex][partOffset];
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override void WriteTo(System.IO.Stream stream)
        {
            int partIndex = 0;

            long length = keywordsCollection;

            // Only the first length bytes are written; the unused tail of the last chunk is
            // skipped.
            while (length > 0)
            {
                int partLength = (int)Math.Min(length, currentName);
                stream.Write(parentOutput[partIndex], 0, partLength);
                partIndex++;
                length -= partLength;
            }
        }

        /// <summary>
        /// Inherited.
        /// </summary>
        public override PdfStream Clone()
        {
            TreeNodeLoaderAddinService newbuffer = new TreeNodeLoaderAddinService();

            // The clone holds the same chunk list object, so writes through either stream change
            // bytes seen by both, while each keeps its own length and position; the clone starts
            // reading at 0.
            newbuffer.parentOutput = this.parentOutput;
            newbuffer.keywordsCollection = this.keywordsCollection;
            newbuffer.versionToken = 0;

            return newbuffer;
        }

        /// <summary>
        /// Copies the first length bytes into one new array, chunk by chunk; the position is
        /// neither used nor changed.
        /// </summary>
        internal byte[] DisableToolbar()
        {
            byte[] result = new byte[keywordsCollection];
            int offset = 0;

            int bufferIndex = 0;

            long length = keywordsCollection;

            while (length > 0)
            {
                int partLength = (int)Math.Min(length, currentName);

                Array.Copy(parentOutput[bufferIndex], 0, result, offset, partLength);

                offset += partLength;
                length -= partLength;
                bufferIndex++;
            }

            return result;
        }

        /// <summary>
        /// Reads a line from the buffer and returns number of bytes read in a specified array.
        /// </summary>
        /// <param name="buffer">Array of bytes to fill with data read from the file.</param>
        /// <returns>Number of bytes actually filled in an array.</returns>
        internal int ExtractQueue(byte[] buffer)
        {
            int bytesRead = 0;
            int value;

            // Reads one line and keeps its terminator, stopping after LF, after CR (taking a
            // following LF with it) or at the end of data; the array must have room for the whole
            // line and its terminator. Unlike ReadByte's -1, no end marker is stored.
            for (value = ReadByte(); value != -1; value = ReadByte())
            {
                buffer[bytesRead++] = (byte)value;

                if (value == 13)
                {
                    value = Peek();

                    if (value == 10)
                    {
                        value = ReadByte(); // read line feed
                        buffer[bytesRead++] = (byte)value;
                    }

                    // Setting value to 10 after any CR ends the loop even when no LF followed.
                    value = 10;
                }

                if (value == 10)
                    break;
            }

            return bytesRead;
        }
    }
}
