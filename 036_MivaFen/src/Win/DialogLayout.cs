/*
 * A write-mostly PdfStream that keeps its bytes in a doubly linked chain of nodes rather than one
 * array. The chain may open with a fixed head node and an empty node whose bytes OrderTemplate can
 * replace. It then holds 1024-byte data buffers and ends with a fixed trailer node. Write fills
 * the data buffers and splices new ones in before the trailer as capacity runs out. WriteTo,
 * Encrypt and ToggleTemplate walk the chain from its first node and pass on each node's used bytes
 * in order. Read relies on a cursor that only Seek from the beginning sets up.
 */
namespace MivaFen.Win
{
    using System;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Security;
    using MivaFen.DigitalSignatures.Asn1;

    internal class DialogLayout : PdfStream
    {
        /// <summary>
        /// Head-node bytes; the constructor's third argument picks between this table and
        /// lastHandler.
        /// </summary>
        private static readonly byte[] childId = new byte[] { 0x71, 0x0a };

        private static readonly byte[] lastHandler = new byte[] { 0x51, 0x0a, 0x71, 0x0a };

        /// <summary>
        /// Trailer-node bytes; the second constructor argument picks fontHeader instead.
        /// </summary>
        private static readonly byte[] nameHandle = new byte[] { 0x20, 0x51, 0x0a };

        private static readonly byte[] fontHeader = new byte[] { 0x20, 0x51, 0x0a, 0x71, 0x0a };
        #region Fields

        /// <summary>
        /// One-byte scratch array that lets ReadByte and WriteByte go through Read and Write
        /// without allocating.
        /// </summary>
        private byte[] fontHandle;
        /// <summary>
        /// Head node; it is null when the stream is built without a head, and walks then start at
        /// windowSet.
        /// </summary>
        private NodeConverter currentVariable;
        /// <summary>
        /// Trailer node, kept last because new buffers are linked in just before it.
        /// </summary>
        private NodeConverter generatorHeader;
        /// <summary>
        /// Node between the head and the first data buffer whose contents OrderTemplate replaces.
        /// </summary>
        private NodeConverter pathLength;
        private bool nodeSet;
        /// <summary>
        /// Write cursor: cancelEnabled is the buffer being filled and rootTimer the next free index
        /// in it.
        /// </summary>
        private NodeConverter cancelEnabled;
        private int rootTimer;
        /// <summary>
        /// Read cursor: firstWindow is the node being read and lineList the next index in it; both
        /// stay unset until Seek.
        /// </summary>
        private NodeConverter firstWindow;
        private int lineList;
        /// <summary>
        /// windowSet is the first data buffer and lastMessage the last; uriCollection is total data
        /// capacity.
        /// </summary>
        private NodeConverter windowSet;
        private NodeConverter lastMessage;
        private long uriCollection;

        /// <summary>
        /// Size of each data buffer and the step by which capacity grows.
        /// </summary>
        internal const int lastPropStore = 1024;
        /// <summary>
        /// parentCaption backs Length and handlerEnabled backs Position.
        /// </summary>
        protected long parentCaption;
        protected long handlerEnabled;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Builds the chain: optional head and empty node, then the first data buffer, then the
        /// trailer. Length starts as the head size plus the trailer size. The first argument adds
        /// the head and empty node, the second picks the trailer bytes and is reported by
        /// SelectBuilder, and the third picks the head bytes.
        /// </summary>
        internal DialogLayout(bool versionAvailable, bool generator, bool parentCaption)
        {
            this.fontHandle = new byte[1];
            this.windowSet = new NodeConverter();
            this.windowSet.versionAvailable = new byte[lastPropStore];
            this.windowSet.generator = 0;

            this.lastMessage = this.windowSet;
            this.cancelEnabled = this.windowSet;

            this.handlerEnabled = 0L;
            this.parentCaption = 0L;

            this.rootTimer = 0;

            this.uriCollection = lastPropStore;

            if (versionAvailable)
            {
                byte[] buffer = parentCaption ? (byte[])DialogLayout.lastHandler : DialogLayout.childId;

                this.currentVariable = new NodeConverter();
                this.currentVariable.versionAvailable = buffer;
                this.currentVariable.generator = buffer.Length;
                this.parentCaption = buffer.Length;

                this.pathLength = new NodeConverter();
                this.pathLength.versionAvailable = new byte[0];
                this.pathLength.generator = 0;
                this.pathLength.parentCaption = this.currentVariable;

                this.currentVariable.handlerEnabled = this.pathLength;
                this.pathLength.handlerEnabled = this.windowSet;

                this.windowSet.parentCaption = this.pathLength;
            }

            this.nodeSet = generator;

            byte[] bytes = generator ? DialogLayout.fontHeader : DialogLayout.nameHandle;

            this.generatorHeader = new NodeConverter();
            this.generatorHeader.versionAvailable = bytes;
            this.generatorHeader.generator = bytes.Length;

            this.parentCaption += bytes.Length;

            this.generatorHeader.parentCaption = this.windowSet;
            this.windowSet.handlerEnabled = this.generatorHeader;
        }

        /// <summary>
        /// Copies references, so the clone shares the source's nodes: later writes through either
        /// stream change bytes and links the other sees. Only the scratch byte array is new.
        /// </summary>
        internal DialogLayout(DialogLayout versionAvailable)
        {
            this.currentVariable = versionAvailable.currentVariable;
            this.generatorHeader = versionAvailable.generatorHeader;
            this.windowSet = versionAvailable.windowSet;
            this.lastMessage = versionAvailable.lastMessage;
            this.cancelEnabled = versionAvailable.cancelEnabled;
            this.rootTimer = versionAvailable.rootTimer;
            this.firstWindow = versionAvailable.firstWindow;
            this.lineList = versionAvailable.lineList;
            this.pathLength = versionAvailable.pathLength;
            this.nodeSet = versionAvailable.nodeSet;
            this.uriCollection = versionAvailable.uriCollection;

            this.parentCaption = versionAvailable.parentCaption;
            this.handlerEnabled = versionAvailable.handlerEnabled;

            this.fontHandle = new byte[1]; ;
        }

        #endregion

        #region Properties

        internal bool SelectBuilder
        {
            get
            {
                return this.nodeSet;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies parentCaption bytes from versionAvailable, starting at index generator, into a
        /// fresh array for the replaceable node, and moves Length by the size difference. For
        /// example, replacing 0 bytes with 5 adds 5. Does nothing without a head.
        /// </summary>
        internal void OrderTemplate(byte[] versionAvailable, int generator, int parentCaption)
        {
            // Replace length.

            if (this.pathLength != null)
            {
                this.parentCaption -= this.pathLength.generator;
                this.pathLength.versionAvailable = new byte[parentCaption];
                this.pathLength.generator = parentCaption;
                Buffer.BlockCopy(versionAvailable, generator, this.pathLength.versionAvailable, 0, parentCaption);
                this.parentCaption += parentCaption;
            }
        }

        /// <summary>
        /// Cutting the link after the last data buffer drops the trailer from every walk, but
        /// Length still counts its bytes.
        /// </summary>
        internal void FindWindow()
        {
            // Disable get length stream node.

            this.lastMessage.handlerEnabled = null;
        }

        #endregion

        #region Override Members

        public override long Length
        {
            get
            {
                return this.parentCaption;
            }
        }

        public override long Position
        {
            get
            {
                return this.handlerEnabled;
            }
            set
            {
                // The in-node offset that Seek returns is discarded.
                long offset = this.Seek(value, SeekOrigin.Begin);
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

        /// <summary>
        /// Copies up to count bytes from the read cursor across node boundaries and advances
        /// Position. firstWindow is null until Seek(SeekOrigin.Begin) or the Position setter runs,
        /// so one of them must come first.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (this.parentCaption == 0L || this.handlerEnabled == this.parentCaption)
            {
                return 0;
            }

            // For example, Length 100, Position 90 and count 50 give 10 bytes.
            int result = (int)Math.Min(this.parentCaption - this.handlerEnabled, count);

            if (result <= this.firstWindow.generator - this.lineList)
            {
                Array.Copy(this.firstWindow.versionAvailable, this.lineList, buffer, offset, result);
                this.lineList += result;
            }
            else
            {
                // The request spans nodes: finish the current one, then copy whole or partial
                // nodes from the next.
                int copiedCount = this.firstWindow.generator - this.lineList;
                Array.Copy(this.firstWindow.versionAvailable, this.lineList, buffer, offset, copiedCount);

                offset += copiedCount;

                this.firstWindow = this.firstWindow.handlerEnabled;
                this.lineList = 0;

                NodeConverter lastReadNode = null;

                int toCopy = result - copiedCount;

                int nextCopyLength = 0;
                while (toCopy > 0)
                {
                    nextCopyLength = Math.Min(toCopy, this.firstWindow.generator);

                    Array.Copy(this.firstWindow.versionAvailable, 0, buffer, offset, nextCopyLength);
                    offset += nextCopyLength;
                    // lineList keeps the end offset within the node just copied, even though
                    // firstWindow moves past it.
                    this.lineList = nextCopyLength;
                    lastReadNode = this.firstWindow;
                    this.firstWindow = this.firstWindow.handlerEnabled;

                    toCopy -= nextCopyLength;
                }

                // After walking off the chain's end, go back to the last node only if some of its
                // bytes are still unread.
                if (this.firstWindow == null)
                {
                    if (this.lineList < lastReadNode.generator)
                    {
                        this.firstWindow = lastReadNode;
                    }
                }
                else
                {
                    // firstWindow.parentCaption is the node just read. If it was read to its end,
                    // the cursor starts the next node; otherwise it steps back so lineList indexes
                    // into that node.
                    if (nextCopyLength != 0)
                    {
                        if (nextCopyLength == this.firstWindow.parentCaption.generator)
                        {
                            this.lineList = 0;
                        }
                        else
                        {
                            this.firstWindow = this.firstWindow.parentCaption;
                        }
                    }
                }
            }

            this.handlerEnabled += result;

            return result;
        }

        public override int ReadByte()
        {
            if (this.Read(this.fontHandle, 0, 1) != 0)
            {
                return this.fontHandle[0];
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Appends count bytes at the write cursor, after adding enough buffers to hold them, then
        /// advances Position and Length by count. Counts of zero or less are ignored.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            if ((this.handlerEnabled + count) > this.uriCollection)
            {
                // This is the overflow past capacity, capped at count and rounded up to whole
                // buffers. For example, capacity 1024, Position 1000 and count 3000 give 2976
                // bytes over, so 3 buffers are added.
                long notAllocatedLength = this.handlerEnabled + count - this.uriCollection;
                if (notAllocatedLength > count)
                {
                    notAllocatedLength = count;
                }

                long buffersToAllocateCount = (notAllocatedLength + lastPropStore - 1) / lastPropStore;

                for (int i = 0; i < buffersToAllocateCount; i++)
                {
                    // Each new buffer goes right after lastMessage, becomes the new lastMessage,
                    // and the trailer's back link follows it.
                    NodeConverter newBuffer = new NodeConverter();
                    newBuffer.versionAvailable = new byte[lastPropStore];
                    newBuffer.parentCaption = this.lastMessage;
                    newBuffer.handlerEnabled = this.lastMessage.handlerEnabled;
                    this.lastMessage.handlerEnabled = newBuffer;
                    this.lastMessage = newBuffer;
                    this.generatorHeader.parentCaption = this.lastMessage;

                    this.uriCollection += lastPropStore;
                }
            }

            if (count <= this.cancelEnabled.versionAvailable.Length - this.rootTimer)
            {
                Array.Copy(buffer, offset, this.cancelEnabled.versionAvailable, this.rootTimer, count);
                this.rootTimer += count;
                this.cancelEnabled.generator = this.rootTimer;
            }
            else
            {
                // Fill the rest of the current buffer, then copy one chunk into each following
                // buffer.
                int toCopy = this.cancelEnabled.versionAvailable.Length - this.rootTimer;
                Array.Copy(buffer, offset, this.cancelEnabled.versionAvailable, this.rootTimer, toCopy);
                this.cancelEnabled.generator = this.rootTimer + toCopy;

                offset += toCopy;

                this.cancelEnabled = this.cancelEnabled.handlerEnabled;
                this.rootTimer = 0;

                int toWrite = count - toCopy;
                int nextCopyLength = 0;
                while (toWrite > 0)
                {
                    nextCopyLength = Math.Min(toWrite, this.cancelEnabled.versionAvailable.Length);
                    Array.Copy(buffer, offset, this.cancelEnabled.versionAvailable, 0, nextCopyLength);
                    this.cancelEnabled.generator = nextCopyLength;
                    offset += nextCopyLength;
                    this.cancelEnabled = this.cancelEnabled.handlerEnabled;
                    // rootTimer ends as the used count of the last buffer written, while
                    // cancelEnabled has already moved to the node after it.
                    this.rootTimer = nextCopyLength;

                    toWrite -= nextCopyLength;
                }

                // If that node is the trailer, step back so rootTimer indexes the last buffer
                // written; otherwise the next write would land in the trailer.
                if (this.cancelEnabled == this.generatorHeader)
                {
                    this.cancelEnabled = this.cancelEnabled.parentCaption;
                }
            }

            this.handlerEnabled += count;
            this.parentCaption += count;
        }

        public override void WriteByte(byte value)
        {
            this.fontHandle[0] = value;
            this.Write(this.fontHandle, 0, 1);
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
                // Here offset counts from the head node. Nodes are skipped while offset is at
                // least their used count, so empty nodes are passed over, and the return value is
                // the offset inside the node reached. For example, with a 2-byte head, Seek(5)
                // leaves lineList at 3 in the first data buffer.
                this.handlerEnabled = offset;
                this.firstWindow = this.currentVariable;
                if (this.firstWindow == null)
                {
                    this.firstWindow = this.windowSet;
                }

                while (offset >= this.firstWindow.generator)
                {
                    offset -= this.firstWindow.generator;
                    this.firstWindow = this.firstWindow.handlerEnabled;
                }

                this.lineList = (int)offset;

                return offset;
            }
            else if (origin == SeekOrigin.Current && offset == -1)
            {
                // On underflow, the cursor moves to the last byte of the previous node.
                this.lineList--;
                if (this.lineList < 0)
                {
                    this.firstWindow = this.firstWindow.parentCaption;
                    this.lineList = this.firstWindow.generator - 1;
                }

                this.handlerEnabled--;

                return offset;
            }
            else if (origin == SeekOrigin.End && offset == 0)
            {
                // This is accepted but moves neither cursor.
                return offset;
            }

            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The output is the head, the replaceable node, the data and the trailer, unless
        /// FindWindow has cut the trailer off.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            NodeConverter currentBuffer = this.currentVariable;
            if (currentBuffer == null)
            {
                currentBuffer = this.windowSet;
            }

            while (currentBuffer != null)
            {
                stream.Write(currentBuffer.versionAvailable, 0, currentBuffer.generator);

                currentBuffer = currentBuffer.handlerEnabled;
            }
        }

        public override PdfStream Clone()
        {
            return new DialogLayout(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calls InsertControl with the object and generation numbers first. Every node's used
        /// bytes then go to SearchXmlFile in chain order, targeting a new PdfBlockStream, and
        /// ListServer is called on that stream last.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream encryptedStream = new PdfBlockStream();

            securityHandler.InsertControl(objectNumber, generationNumber);

            NodeConverter buffer = this.currentVariable;
            if (buffer == null)
            {
                buffer = this.windowSet;
            }

            while (buffer != null)
            {
                securityHandler.SearchXmlFile(buffer.versionAvailable, 0, buffer.generator, encryptedStream);
                buffer = buffer.handlerEnabled;
            }

            securityHandler.ListServer(encryptedStream);

            return encryptedStream;
        }

        /// <summary>
        /// Same walk as Encrypt, but the bytes go to an ImageScope wrapping a new PdfBlockStream,
        /// and NavigateSelection runs after the last node.
        /// </summary>
        public PdfStream ToggleTemplate()
        {
            PdfBlockStream copy = new PdfBlockStream();
            ImageScope xml = new ImageScope(copy);

            NodeConverter buffer = this.currentVariable;
            if (buffer == null)
            {
                buffer = this.windowSet;
            }

            while (buffer != null)
            {
                xml.IncreaseXmlFile(buffer.versionAvailable, 0, buffer.generator);
                buffer = buffer.handlerEnabled;
            }

            xml.NavigateSelection();

            return copy;
        }

        #endregion

        #region Classes and Structs

        /// <summary>
        /// Chain node: versionAvailable is the backing array, generator the number of used bytes at
        /// its start, parentCaption the previous node and handlerEnabled the next.
        /// </summary>
        private class NodeConverter
        {
            #region Fields

            internal byte[] versionAvailable;
            internal int generator;
            internal NodeConverter parentCaption;
            internal NodeConverter handlerEnabled;

            #endregion
        }

        #endregion
    }
}
