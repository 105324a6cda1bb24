/*
 * Implements a write-oriented PDF content stream that stores bytes in a doubly linked chain of
 * 0x400-byte ServerManager blocks. The chain can be framed by fixed prefix and suffix blocks
 * chosen by the constructor flags. Write appends through a write cursor (cancelAvailable,
 * namesToken) and allocates new blocks just before the suffix. Read follows a separate read cursor
 * (idHeader, namesHeader) that only Seek from Begin initialises. WriteTo, Encrypt and
 * OrderResource all walk the chain from its first block and emit each block's used bytes, so
 * CloseDisk must run first if the suffix is to be left out.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
    internal class StoreTable : PdfStream
    {
        /// <summary>
        /// These are static, so every instance's prefix block (first two arrays) and suffix block
        /// (last two) reference the same arrays.
        /// </summary>
        private static readonly byte[] generatorCollection = new byte[] { 0x71, 0x0A };
        private static readonly byte[] nextSyncObject = new byte[] { 0x51, 0x0A, 0x71, 0x0A };
        private static readonly byte[] lastReason = new byte[] { 0x20, 0x51, 0x0A };
        private static readonly byte[] dataPosition = new byte[] { 0x20, 0x51, 0x0A, 0x71, 0x0A };

        /// <summary>
        /// One-byte scratch buffer through which ReadByte and WriteByte call Read and Write.
        /// </summary>
        private byte[] timerDisposed;
        /// <summary>
        /// Prefix block. It is null when the constructor's first flag is false and is otherwise the
        /// first block of the chain.
        /// </summary>
        private ServerManager activeNode;
        /// <summary>
        /// Suffix block, kept after the newest data block until CloseDisk detaches it.
        /// </summary>
        private ServerManager fontDisposed;
        /// <summary>
        /// Block between the prefix and the first data block. It starts empty, OpenDomain replaces
        /// its contents, and it is null without a prefix.
        /// </summary>
        private ServerManager pathHeader;
        private bool currentId;
        /// <summary>
        /// Block currently being written. namesToken is the write offset inside it.
        /// </summary>
        private ServerManager cancelAvailable;
        private int namesToken;
        /// <summary>
        /// Block the read cursor is on. It is null until Seek from Begin sets it, and namesHeader
        /// is the offset inside it.
        /// </summary>
        private ServerManager idHeader;
        private int namesHeader;
        /// <summary>
        /// First data block. lastOutput is the newest data block, after which new blocks are
        /// spliced.
        /// </summary>
        private ServerManager firstValues;
        private ServerManager lastOutput;
        /// <summary>
        /// Total capacity of the allocated data blocks, starting at one block and growing by 0x400
        /// per new block.
        /// </summary>
        private long previousContainer;
        internal const int optionsInstance = 0x400;
        /// <summary>
        /// fontCollection is the Length, counting prefix, pathHeader and suffix bytes.
        /// handlerDisposed is the Position.
        /// </summary>
        protected long fontCollection;
        protected long handlerDisposed;

        internal bool ConnectVector
        {
            get { return currentId; }
        }

        /// <summary>
        /// The first flag adds a prefix block and an empty pathHeader block, with the third flag
        /// choosing the four-byte over the two-byte prefix. The second flag picks the five-byte
        /// over the three-byte suffix and is exposed as ConnectVector. With all three flags true,
        /// Length is 4 + 5 = 9 before any write.
        /// </summary>
        internal StoreTable(bool previousMessage, bool wrapperInitialized, bool fontCollection)
        {
            timerDisposed = new byte[1];

            firstValues = new ServerManager();
            firstValues.previousMessage = new byte[optionsInstance];
            firstValues.wrapperInitialized = 0;
            lastOutput = firstValues;
            cancelAvailable = firstValues;

            handlerDisposed = 0;
            this.fontCollection = 0;

            namesToken = 0;
            previousContainer = (long)optionsInstance;

            if (previousMessage)
            {
                byte[] buffer = fontCollection ? StoreTable.nextSyncObject : StoreTable.generatorCollection;
                activeNode = new ServerManager();
                activeNode.previousMessage = buffer;
                activeNode.wrapperInitialized = buffer.Length;
                this.fontCollection = buffer.Length;

                pathHeader = new ServerManager();
                pathHeader.previousMessage = new byte[0];
                pathHeader.wrapperInitialized = 0;
                pathHeader.fontCollection = activeNode;
                activeNode.handlerDisposed = pathHeader;
                pathHeader.handlerDisposed = firstValues;
                firstValues.fontCollection = pathHeader;
            }

            currentId = wrapperInitialized;

            byte[] buffer2 = wrapperInitialized ? StoreTable.dataPosition : StoreTable.lastReason;
            fontDisposed = new ServerManager();
            fontDisposed.previousMessage = buffer2;
            fontDisposed.wrapperInitialized = buffer2.Length;
            this.fontCollection += buffer2.Length;
            // The suffix is first linked after the only data block, and Write later keeps its back
            // link on the newest data block.
            fontDisposed.fontCollection = firstValues;
            firstValues.handlerDisposed = fontDisposed;
        }

        /// <summary>
        /// Copies references only, so the clone and the original use the same ServerManager objects
        /// and see each other's changes to block contents. Only the scratch byte buffer is new.
        /// </summary>
        internal StoreTable(StoreTable previousMessage)
        {
            activeNode = previousMessage.activeNode;
            fontDisposed = previousMessage.fontDisposed;
            firstValues = previousMessage.firstValues;
            lastOutput = previousMessage.lastOutput;
            cancelAvailable = previousMessage.cancelAvailable;
            namesToken = previousMessage.namesToken;
            idHeader = previousMessage.idHeader;
            namesHeader = previousMessage.namesHeader;
            fontCollection = previousMessage.fontCollection;
            handlerDisposed = previousMessage.handlerDisposed;
            previousContainer = previousMessage.previousContainer;
            pathHeader = previousMessage.pathHeader;
            currentId = previousMessage.currentId;
            timerDisposed = new byte[1];
        }

        /// <summary>
        /// Replaces the pathHeader contents with a copy of fontCollection bytes from
        /// wrapperInitialized and adjusts Length by the size difference: replacing 0 bytes with 12
        /// raises Length by 12. It does nothing without a prefix.
        /// </summary>
        internal void OpenDomain(byte[] previousMessage, int wrapperInitialized, int fontCollection)
        {
            if (pathHeader != null)
            {
                this.fontCollection -= pathHeader.wrapperInitialized;

                pathHeader.previousMessage = new byte[fontCollection];
                pathHeader.wrapperInitialized = fontCollection;

                Buffer.BlockCopy(previousMessage, wrapperInitialized, pathHeader.previousMessage, 0, fontCollection);

                this.fontCollection += fontCollection;
            }
        }
        /// <summary>
        /// Cuts the chain after the newest data block. Length loses the suffix size only if the
        /// suffix was still attached, so a second call changes only the link, which is already
        /// null.
        /// </summary>
        internal void CloseDisk()
        {
            if (lastOutput.handlerDisposed == fontDisposed)
            {
                fontCollection -= fontDisposed.wrapperInitialized;
            }
            lastOutput.handlerDisposed = null;
        }
        public override long Length
        {
            get { return fontCollection; }
        }

        public override long Position
        {
            get
            {
                return handlerDisposed;
            }
            set
            {
                // Setting Position seeks from Begin, which also repositions the read cursor.
                var position = this.Seek(value, System.IO.SeekOrigin.Begin);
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
            // Needs a prior Seek from Begin so that idHeader is set. The amount returned is the
            // smaller of the bytes left before Length and count.
            if (fontCollection == 0 || handlerDisposed == fontCollection) return 0;

            int read = (int)Math.Min(fontCollection - handlerDisposed, count);

            // The request fits in the rest of the current block, so it is a single copy.
            if (read <= idHeader.wrapperInitialized - namesHeader)
            {
                Buffer.BlockCopy(idHeader.previousMessage, namesHeader, buffer, offset, read);
                namesHeader += read;
            }
            else
            {
                int to_read = idHeader.wrapperInitialized - namesHeader;

                Buffer.BlockCopy(idHeader.previousMessage, namesHeader, buffer, offset, to_read);
                offset += to_read;

                idHeader = idHeader.handlerDisposed;
                namesHeader = 0;

                // previousHandler remembers the last block copied from, so the cursor can step
                // back onto it.
                ServerManager previousHandler = null;

                int remaining = read - to_read;
                int setRead = 0;

                while (remaining > 0)
                {
                    setRead = Math.Min(remaining, idHeader.wrapperInitialized);

                    Buffer.BlockCopy(idHeader.previousMessage, 0, buffer, offset, setRead);
                    offset += setRead;

                    namesHeader = setRead;
                    previousHandler = idHeader;
                    idHeader = idHeader.handlerDisposed;
                    remaining -= setRead;
                }

                // After the loop, idHeader is one block past the last one copied. With 1024-byte
                // blocks, reading 100 at offset 1000 of block A copies 24 from A and 76 from B and
                // lands on C. Since 76 differs from B's 1024, the cursor returns to B with
                // namesHeader 76. A fully consumed block instead leaves the cursor at offset 0 of
                // the next block.
                if (idHeader == null)
                {
                    if (namesHeader < previousHandler.wrapperInitialized)
                    {
                        idHeader = previousHandler;
                    }
                }
                else
                {
                    if (setRead != 0)
                    {
                        if (setRead == idHeader.fontCollection.wrapperInitialized)
                        {
                            namesHeader = 0;
                        }
                        else
                        {
                            idHeader = idHeader.fontCollection;
                        }
                    }
                }
            }

            // Position advances by the bytes returned.
            handlerDisposed += read;

            return read;
        }

        /// <summary>
        /// Returns the byte as 0 to 255, or -1 once Read returns nothing.
        /// </summary>
        public override int ReadByte()
        {
            if (Read(timerDisposed, 0, 1) != 0)
            {
                return timerDisposed[0];
            }

            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // Zero or negative counts change nothing.
            if (count <= 0) return;

            // Blocks are added only for bytes beyond previousContainer, capped at count. With
            // capacity 1024, Position 1000 and count 3000, 2976 bytes overflow, (2976 + 1023) /
            // 1024 = 3 blocks are added, and capacity becomes 4096.
            if ((handlerDisposed + count) > previousContainer)
            {
                long allocate = (handlerDisposed + count) - previousContainer;
                if (allocate > count) allocate = count;

                long requiredBlocks = ((allocate + optionsInstance) - 1) / optionsInstance;

                for (int i = 0; i < requiredBlocks; ++i)
                {
                    ServerManager block = new ServerManager();
                    block.previousMessage = new byte[optionsInstance];
                    // Each new block is spliced after lastOutput and before its former successor,
                    // normally the suffix, whose back link moves to the newest block.
                    block.fontCollection = lastOutput;
                    block.handlerDisposed = lastOutput.handlerDisposed;
                    lastOutput.handlerDisposed = block;

                    lastOutput = block;
                    fontDisposed.fontCollection = lastOutput;
                    previousContainer += optionsInstance;
                }
            }

            // The fit test uses the block's array size, not its used count, and the new fill
            // becomes the block's used count.
            if (count <= cancelAvailable.previousMessage.Length - namesToken)
            {
                Buffer.BlockCopy(buffer, offset, cancelAvailable.previousMessage, namesToken, count);

                namesToken += count;
                cancelAvailable.wrapperInitialized = namesToken;
            }
            else
            {
                // Fills the rest of the current block, then following blocks. Each block's used
                // count is set to the bytes it received.
                int block1Size = cancelAvailable.previousMessage.Length - namesToken;
                Buffer.BlockCopy(buffer, offset, cancelAvailable.previousMessage, namesToken, block1Size);
                cancelAvailable.wrapperInitialized = namesToken + block1Size;
                offset += block1Size;

                cancelAvailable = cancelAvailable.handlerDisposed;
                namesToken = 0;

                int remaining = count - block1Size;

                int setCount = 0;
                while (remaining > 0)
                {
                    setCount = Math.Min(remaining, cancelAvailable.previousMessage.Length);
                    Buffer.BlockCopy(buffer, offset, cancelAvailable.previousMessage, 0, setCount);
                    cancelAvailable.wrapperInitialized = setCount;
                    offset += setCount;

                    cancelAvailable = cancelAvailable.handlerDisposed;
                    namesToken = setCount;
                    remaining -= setCount;
                }

                // When the loop has stepped onto the suffix block, the cursor returns to the data
                // block before it, where namesToken already equals that block's fill.
                if (cancelAvailable == fontDisposed)
                {
                    cancelAvailable = cancelAvailable.fontCollection;
                }
            }

            // Length grows by every written count, even after Position has been moved back by
            // Seek.
            handlerDisposed += count;
            fontCollection += count;
        }

        public override void WriteByte(byte value)
        {
            timerDisposed[0] = value;
            Write(timerDisposed, 0, 0x1);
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
            // Walks from the first block, subtracting used sizes until the offset falls inside a
            // block. The return value is the offset within that block, not the absolute position.
            // With a 2-byte prefix and an empty pathHeader, Seek(5) skips the prefix (5 becomes
            // 3), passes the empty block, and stops in the first data block with namesHeader 3.
            if (origin == System.IO.SeekOrigin.Begin)
            {
                // The write cursor stays where it was, but handlerDisposed changes, and Write adds
                // to it and checks it against previousContainer.
                handlerDisposed = offset;
                idHeader = activeNode;
                if (idHeader == null)
                {
                    idHeader = firstValues;
                }
                while (idHeader != null && offset >= idHeader.wrapperInitialized)
                {
                    offset -= idHeader.wrapperInitialized;
                    idHeader = idHeader.handlerDisposed;
                }
                namesHeader = (int)offset;

                return offset;
            }
            // A step back of one byte moves to the previous block's last byte when it crosses a
            // block start.
            if (origin == System.IO.SeekOrigin.Current && offset == -1)
            {
                namesHeader -= 0x1;
                if (namesHeader < 0)
                {
                    idHeader = idHeader.fontCollection;
                    namesHeader = idHeader.wrapperInitialized - 0x1;
                }
                handlerDisposed -= 0x1;

                return offset;
            }
            // Accepted but moves nothing. Every other origin and offset throws.
            if (origin == System.IO.SeekOrigin.End && offset == 0)
            {
                return offset;
            }

            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Emits the prefix and pathHeader if present, then the data blocks, then the suffix unless
        /// CloseDisk removed it.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            ServerManager block = activeNode;
            if (block == null)
            {
                block = firstValues;
            }
            while (block != null)
            {
                stream.Write(block.previousMessage, 0, block.wrapperInitialized);
                block = block.handlerDisposed;
            }
        }

        /// <summary>
        /// The clone shares the block chain; see the copy constructor.
        /// </summary>
        public override PdfStream Clone()
        {
            return new StoreTable(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// DisposeMethod gets the object and generation numbers once before any block. Each block's
        /// used bytes then go to AllocatePartition with the new stream, and BatchBuildDialog runs
        /// once at the end.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream encryptedStream = new PdfBlockStream();

            securityHandler.DisposeMethod(objectNumber, generationNumber);

            ServerManager block = activeNode;
            if (block == null)
            {
                block = firstValues;
            }

            while (block != null)
            {
                securityHandler.AllocatePartition(block.previousMessage, 0, block.wrapperInitialized, encryptedStream);
                block = block.handlerDisposed;
            }

            securityHandler.BatchBuildDialog(encryptedStream);

            return encryptedStream;
        }

        /// <summary>
        /// Feeds each block's used bytes to BuilderHelper.CopyEmulator in chain order, then calls
        /// FormatReference once to finish the returned stream.
        /// </summary>
        public PdfStream OrderResource()
        {
            PdfBlockStream resource = new PdfBlockStream();
            BuilderHelper builder = new BuilderHelper(resource);

            ServerManager block = activeNode;
            if (block == null)
            {
                block = firstValues;
            }
            while (block != null)
            {
                builder.CopyEmulator(block.previousMessage, 0, block.wrapperInitialized);
                block = block.handlerDisposed;
            }

            builder.FormatReference();

            return resource;
        }

        /// <summary>
        /// Chain node: previousMessage holds the bytes, wrapperInitialized the used count,
        /// fontCollection the previous block and handlerDisposed the next.
        /// </summary>
        private class ServerManager
        {
            internal byte[] previousMessage;
            internal int wrapperInitialized;
            internal ServerManager fontCollection;
            internal ServerManager handlerDisposed;
        }
    }
}
