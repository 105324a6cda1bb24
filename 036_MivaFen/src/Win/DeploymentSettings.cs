using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;

#if !PORTABLE && !Windows_Store && !Windows_Phone
namespace MivaFen.Win
#else
namespace MivaFen
#endif
{

    /// <summary>
    /// Represents the PDF stream implementation.
    /// </summary>
    internal class DeploymentSettings: PdfStream
    {
        /// <summary>
        /// Represents the header memory segment.
        /// </summary>
        private class RegistrySite
        {
            /// <summary>
            /// Represents the memory segment buffer.
            /// </summary>
            internal byte[] buffer;

            /// <summary>
            /// Represents the existing data length.
            /// </summary>
            internal int length;

            /// <summary>
            /// Represents the previous header.
            /// </summary>
            internal RegistrySite previous;

            /// <summary>
            /// Represents the next header.
            /// </summary>
            internal RegistrySite next;
        }

        byte[] singleByteBuffer = new byte[1];

        static readonly byte[] saveStateBytes = new byte[] { ((byte)'q'), ((byte)'\n') };

        static readonly byte[] restoreAndSaveStateBytes = new byte[] { ((byte)'Q'), ((byte)'\n'), ((byte)'q'), ((byte)'\n') };

        static readonly byte[] endRestoreStateBytes = new byte[] { ((byte)' '), ((byte)'Q'), ((byte)'\n') };

        static readonly byte[] endRestoreAndSaveStateBytes = new byte[] { ((byte)' '), ((byte)'Q'), ((byte)'\n'), ((byte)'q'), ((byte)'\n') };

        RegistrySite headerSegment;

        RegistrySite footerSegment;

        RegistrySite insertedSegment;

        bool saveStateAtEnd;

        RegistrySite writeSegment;

        int writeOffset;

        RegistrySite readSegment;

        int readOffset;

        RegistrySite firstDataSegment;

        RegistrySite lastNode;

        long capacity;

        protected long queryID;

        protected long containerHeader;

        internal bool FindFunction
        {
            get
            {
                return saveStateAtEnd;
            }
        }

        internal void GenerateResource(byte[] buffer, int offset, int count)
        {
            if (insertedSegment != null)
            {
                this.queryID -= insertedSegment.length;

                insertedSegment.buffer = new byte[count];
                insertedSegment.length = count;

                Buffer.BlockCopy(buffer, offset, insertedSegment.buffer, 0, count);

                this.queryID += count;
            }
        }

        internal void InsertConnection()
        {
            lastNode.next = null;
        }

        internal const int reasonCount = 1024;

        internal DeploymentSettings(bool addHeader, bool saveStateAtEnd, bool restoreBeforeSave)
        {
            firstDataSegment = new RegistrySite();
            firstDataSegment.buffer = new byte[reasonCount];
            firstDataSegment.length = 0;

            lastNode = firstDataSegment;
            writeSegment = firstDataSegment;

            containerHeader = 0;
            this.queryID = 0;
            writeOffset = 0;
            capacity = reasonCount;

            if (addHeader)
            {
                byte[] parentToken = restoreBeforeSave ? restoreAndSaveStateBytes : saveStateBytes;

                headerSegment = new RegistrySite();
                headerSegment.buffer = parentToken;
                headerSegment.length = parentToken.Length;

                this.queryID = parentToken.Length;

                insertedSegment = new RegistrySite();
                insertedSegment.buffer = new byte[0];
                insertedSegment.length = 0;

                insertedSegment.previous = headerSegment;
                headerSegment.next = insertedSegment;

                insertedSegment.next = firstDataSegment;
                firstDataSegment.previous = insertedSegment;
            }

            this.saveStateAtEnd = saveStateAtEnd;

            byte[] closeToken = saveStateAtEnd ? endRestoreAndSaveStateBytes : endRestoreStateBytes;

            footerSegment = new RegistrySite();
            footerSegment.buffer = closeToken;
            footerSegment.length = closeToken.Length;

            this.queryID += closeToken.Length;

            footerSegment.previous = firstDataSegment;
            firstDataSegment.next = footerSegment;
        }

        internal DeploymentSettings(DeploymentSettings source)
        {
            headerSegment = source.headerSegment;
            footerSegment = source.footerSegment;
            firstDataSegment = source.firstDataSegment;
            lastNode = source.lastNode;
            writeSegment = source.writeSegment;
            writeOffset = source.writeOffset;
            readSegment = source.readSegment;
            readOffset = source.readOffset;
            queryID = source.queryID;
            containerHeader = source.containerHeader;
            capacity = source.capacity;
            insertedSegment = source.insertedSegment;
            saveStateAtEnd = source.saveStateAtEnd;

            singleByteBuffer = new byte[1];
        }

        public override long Length
        {
            get
            {
                return queryID;
            }
        }

        public override long Position
        {
            get
            {
                return containerHeader;
            }

            set
            {
                long result = Seek(value, SeekOrigin.Begin);
            }
        }

        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (queryID == 0 || containerHeader == queryID)
            {
                return 0;
            }

            int lastPosition = (int)Math.Min(queryID - containerHeader, count);

            if (lastPosition <= (readSegment.length - readOffset))
            {
                System.Array.Copy(readSegment.buffer, readOffset, buffer, offset, lastPosition);

                readOffset += lastPosition;
            }
            else
            {
                int remainingCount = (readSegment.length - readOffset);

                System.Array.Copy(readSegment.buffer, readOffset, buffer, offset, remainingCount);

                offset += remainingCount;

                readSegment = readSegment.next;
                readOffset = 0;

                RegistrySite previousSegment = null;

                int remainingLength = lastPosition - remainingCount;

                int count2 = 0;

                while (remainingLength > 0)
                {
                    count2 = (Math.Min(remainingLength, readSegment.length));

                    System.Array.Copy(readSegment.buffer, 0, buffer, offset, count2);

                    offset += count2;
                    readOffset = count2;

                    previousSegment = readSegment;

                    readSegment = readSegment.next;

                    remainingLength -= count2;
                }

                if (readSegment == null)
                {
                    if (readOffset < (previousSegment.length))
                    {
                        readSegment = previousSegment;
                    }
                }
                else
                {
                    if (count2 != 0)
                    {
                        if (count2 == readSegment.previous.length)
                        {
                            readOffset = 0;
                        }
                        else
                        {
                            readSegment = readSegment.previous;
                        }
                    }
                }

            }

            containerHeader += lastPosition;

            return lastPosition;
        }

        public override int ReadByte()
        {
            if (Read(singleByteBuffer, 0, 1) != 0)
            {
                return singleByteBuffer[0];
            }
            else
            {
                return -1;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            if ((containerHeader + count) > capacity)
            {
                long remains = containerHeader + count - capacity;

                if (remains > count)
                {
                    remains = count;
                }

                long blocksCount = (remains + reasonCount - 1) / reasonCount;

                for (int i = 0; i < blocksCount; i++)
                {
                    RegistrySite newNode = new RegistrySite();
                    newNode.buffer = new byte[reasonCount];
                    newNode.previous = lastNode;
                    newNode.next = lastNode.next;

                    lastNode.next = newNode;
                    lastNode = newNode;

                    footerSegment.previous = lastNode;

                    capacity += reasonCount;
                }
            }

            if (count <= (writeSegment.buffer.Length - writeOffset))
            {
                System.Array.Copy(buffer, offset, writeSegment.buffer, writeOffset, count);

                writeOffset += count;

                writeSegment.length = writeOffset;
            }
            else
            {
                int remainingCount = writeSegment.buffer.Length - writeOffset;
                System.Array.Copy(buffer, offset, writeSegment.buffer, writeOffset, remainingCount);

                writeSegment.length = writeOffset + remainingCount;

                offset = offset + remainingCount;

                writeSegment = writeSegment.next;
                writeOffset = 0;

                int remainingLength = count - remainingCount;

                int count2 = 0;

                while (remainingLength > 0)
                {
                    count2 = (int)(Math.Min(remainingLength, writeSegment.buffer.Length));

                    System.Array.Copy(buffer, offset, writeSegment.buffer, 0, count2);

                    writeSegment.length = count2;

                    offset += count2;
                    writeSegment = writeSegment.next;

                    writeOffset = count2;

                    remainingLength -= count2;
                }

                if (writeSegment == footerSegment)
                {
                    writeSegment = writeSegment.previous;
                }
            }

            containerHeader += count;
            queryID += count;
        }

        public override void WriteByte(byte value)
        {
            singleByteBuffer[0] = value;
            Write(singleByteBuffer, 0, 1);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Begin)
            {
                containerHeader = offset;
      
                for (readSegment = headerSegment ?? firstDataSegment; offset >= readSegment.length; readSegment = readSegment.next)
                {
                    offset -= readSegment.length;
                }

                readOffset = (int)offset;

                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1)
            {
                readOffset--;
                if (readOffset < 0)
                {
                    readSegment = readSegment.previous;
                    readOffset = readSegment.length - 1;
                }
                containerHeader--;
                return offset;
            }
            else if (origin == SeekOrigin.End && offset == 0)
            {
                return offset;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        public override void WriteTo(Stream stream)
        {
            RegistrySite tmp = headerSegment ?? firstDataSegment;
            while (tmp != null)
            {
                stream.Write(tmp.buffer, 0, tmp.length);
                tmp = tmp.next;
            }
        }

        public override PdfStream Clone()
        {
            return new DeploymentSettings(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream result = new PdfBlockStream();

            securityHandler.GeneratePackage(objectNumber, generationNumber);

            RegistrySite tmp = headerSegment ?? firstDataSegment;
            while (tmp != null)
            {
                securityHandler.AddVector(tmp.buffer, 0, tmp.length, result);
                tmp = tmp.next;
            }

            securityHandler.FormatOutline(result);

            return result;
        }

        public PdfStream BatchBuildMemory()
        {
            PdfBlockStream result = new PdfBlockStream();

            ServerDesigner binaryStream = new ServerDesigner(result);

            RegistrySite tmp = headerSegment ?? firstDataSegment;
            while (tmp != null)
            {
                binaryStream.CloneStore(tmp.buffer, 0, tmp.length);
                tmp = tmp.next;
            }

            binaryStream.SearchQueue();

            return result;
        }
    }
}
