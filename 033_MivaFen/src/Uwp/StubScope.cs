/*
 * Collects written bytes in a doubly linked chain of 1024-byte chunks, framed by a prefix node and
 * a suffix node whose bytes the constructor picks. The reported length covers the whole chain. The
 * write cursor (lookupSupport, generatorItem) and the read cursor (feedPage, networkNote) walk the
 * same chain, while parserData holds the position. A Seek from the beginning must run before Read,
 * since only that sets the read cursor. WriteTo, Encrypt and DeleteWindow walk the chain from its
 * first node and pass each node's used bytes onward in order.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Security;

//*******************************************************************************//
//                                                                               //
//    StubScope class.                                                           //
//                                                                               //
//*******************************************************************************//

namespace MivaFen.Uwp
{
    internal class StubScope : PdfStream
    {
        #region StubScope

        /// <summary>
        /// Builds the chain in this order: prefix node, an initially empty node that
        /// TestDockingPane can fill, first data chunk, then suffix. callback decides whether the
        /// first two nodes exist, came picks the four-byte prefix over the two-byte one, and
        /// environment picks the five-byte suffix over the three-byte one. For example, callback
        /// true, came false and environment true give Length 2 + 5 = 7 before any write.
        /// </summary>
        internal StubScope(bool callback, bool environment, bool came)
        {
            nextReason = new byte[1];

            eventDevice = new PageEventArgs();
            eventDevice.screen = new byte[Colors];
            eventDevice.reference = 0;

            // The first data chunk starts as both the last chunk, after which new chunks are
            // inserted, and the chunk being written.
            modelTop = eventDevice;
            lookupSupport = eventDevice;
            parserData = 0L;
            generatorInfo = 0L;

            generatorItem = 0;
            // Write capacity so far is one chunk.
            eventListener = Colors;

            if (callback)
            {
                byte[] b = came ? system : lens;

                targetWeight = new PageEventArgs();
                targetWeight.screen = b;
                targetWeight.reference = b.Length;

                generatorInfo = b.Length;

                loggerService = new PageEventArgs();
                loggerService.screen = new byte[0];
                loggerService.reference = 0;
                loggerService.invoke = targetWeight;
                targetWeight.handling = loggerService;

                // Places the empty node between the prefix and the first data chunk, so the chain
                // reads prefix, empty node, data.
                loggerService.handling = eventDevice;
                eventDevice.invoke = loggerService;
            }

            certService = environment;

            byte[] a = environment ? safety : hrefSet;

            panelTarget = new PageEventArgs();
            panelTarget.screen = a;
            panelTarget.reference = a.Length;

            // Length includes the prefix and suffix bytes even before anything is written.
            generatorInfo += a.Length;

            // The suffix follows the last data chunk, and Write keeps this link by inserting new
            // chunks before it.
            panelTarget.invoke = eventDevice;
            eventDevice.handling = panelTarget;
        }

        /// <summary>
        /// Copies the cursors and length but shares the chain nodes themselves, so bytes written
        /// through either object land in the same chunks. Only the one-byte scratch buffer is new.
        /// </summary>
        internal StubScope(StubScope ipadLog)
        {
            targetWeight = ipadLog.targetWeight;
            panelTarget = ipadLog.panelTarget;
            eventDevice = ipadLog.eventDevice;
            lookupSupport = ipadLog.lookupSupport;
            modelTop = ipadLog.modelTop;
            generatorItem = ipadLog.generatorItem;
            feedPage = ipadLog.feedPage;
            networkNote = ipadLog.networkNote;
            generatorInfo = ipadLog.generatorInfo;
            parserData = ipadLog.parserData;
            nextReason = new byte[1];
        }

        #endregion

        #region Constants

        /// <summary>
        /// Size of every data chunk and the step by which write capacity grows.
        /// </summary>
        internal const int Colors = 1024;
        private static readonly byte[] lens = new byte[] { 113, 10 };                   // q\n
        private static readonly byte[] system = new byte[] { 81, 10, 113, 10 };         // Q\nq\n
        private static readonly byte[] hrefSet = new byte[] { 32, 81, 10 };             // " Q\n"
        private static readonly byte[] safety = new byte[] { 32, 81, 10, 113, 10 };    // " Q\nq\n"

        #endregion

        #region PageEventArgs

        /// <summary>
        /// One node of the chain: screen holds the bytes, reference counts how many are in use,
        /// handling links to the next node and invoke to the previous one.
        /// </summary>
        private class PageEventArgs
        {
            #region Internal Fields

            internal byte[] screen;
            internal int reference;
            internal PageEventArgs handling;
            internal PageEventArgs invoke;

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// One-byte scratch buffer shared by ReadByte and WriteByte.
        /// </summary>
        private byte[] nextReason;
        private PageEventArgs targetWeight;
        private PageEventArgs panelTarget;
        private bool certService;
        private PageEventArgs eventDevice;
        private int generatorItem;
        private PageEventArgs feedPage;
        private PageEventArgs lookupSupport;
        private int networkNote;
        private PageEventArgs modelTop;
        /// <summary>
        /// Write capacity, equal to Colors times the number of data chunks.
        /// </summary>
        private long eventListener;
        private PageEventArgs loggerService;
        /// <summary>
        /// Total bytes in the chain, prefix and suffix included.
        /// </summary>
        protected long generatorInfo;
        protected long parserData;

        #endregion

        #region Properties

        internal bool LoadPackage
        {
            get
            {
                return certService;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the contents of the node between prefix and data with a copy of length bytes
        /// from parser at start, and corrects Length by the difference. With callback false that
        /// node does not exist and nothing happens.
        /// </summary>
        internal void TestDockingPane(byte[] parser, int start, int length)
        {
            if (loggerService != null)
            {
                this.generatorInfo -= loggerService.reference;
                loggerService.screen = new byte[length];
                loggerService.reference = length;
                Buffer.BlockCopy(parser, start, loggerService.screen, 0, length);
                this.generatorInfo += length;
            }
        }

        /// <summary>
        /// Unlinks whatever follows the last data chunk, which is the suffix because Write inserts
        /// before it, and removes that node's bytes from Length. A second call finds no link and
        /// changes nothing.
        /// </summary>
        internal void DisableConfig()
        {
            if (modelTop.handling != null)
            {
                generatorInfo -= modelTop.handling.reference;
            }
            modelTop.handling = null;
        }

        #endregion

        #region PdfStream

        public override long Length
        {
            get
            {
                return generatorInfo;
            }
        }

        public override long Position
        {
            get
            {
                return parserData;
            }
            set
            {
                // Seeking from the beginning also rebuilds the read cursor by walking the chain.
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
            // Nothing can be read when the chain is empty or the position has reached Length.
            if (generatorInfo == 0 || parserData == generatorInfo)
            {
                return 0;
            }

            // The request is clipped to the bytes left.
            int n = (int)Math.Min(generatorInfo - parserData, count);
            if (n <= feedPage.reference - networkNote)
            {
                Array.Copy(feedPage.screen, networkNote, buffer, offset, n);
                networkNote += n;
            }
            else
            {
                int remain = feedPage.reference - networkNote;

                Array.Copy(feedPage.screen, networkNote, buffer, offset, remain);
                offset += remain;

                feedPage = feedPage.handling;
                networkNote = 0;

                // With 1024-byte chunks and networkNote at 1000, reading 100 copies 24 bytes here,
                // then 76 from the next chunk in the loop. The loop then steps one node further,
                // so the adjustment below moves the cursor back to the chunk holding those 76
                // bytes.
                PageEventArgs prev = null;
                int read = n - remain;
                int copySize = 0;

                while (read > 0)
                {
                    copySize = Math.Min(read, feedPage.reference);
                    Array.Copy(feedPage.screen, 0, buffer, offset, copySize);
                    offset += copySize;

                    networkNote = copySize;

                    prev = feedPage;
                    feedPage = feedPage.handling;
                    read -= copySize;
                }

                // Past the last node, the cursor returns to that node if it still has unread
                // bytes.
                if (feedPage == null)
                {
                    if (networkNote < prev.reference)
                    {
                        feedPage = prev;
                    }
                }
                else if (copySize != 0)
                {
                    // If the chunk just left was used up exactly, reading resumes at offset 0 of
                    // the current node. Otherwise the cursor goes back to the partly read chunk,
                    // where networkNote already points.
                    if (copySize == feedPage.invoke.reference)
                    {
                        networkNote = 0;
                    }
                    else
                    {
                        feedPage = feedPage.invoke;
                    }
                }
            }

            parserData += n;

            return n;
        }

        public override int ReadByte()
        {
            if (Read(nextReason, 0, 1) != 0)
            {
                return nextReason[0];
            }

            return -1;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return;
            }

            // Capacity grows first: space is how far the write passes capacity, capped at count
            // and rounded up to whole chunks. For example, parserData 1000, count 100 and capacity
            // 1024 give space 76 and one new chunk.
            if (parserData + count > eventListener)
            {
                long space = parserData + count - eventListener;
                if (space > count)
                {
                    space = count;
                }

                long numchunk = (space + Colors - 1) / Colors;

                for (int i = 0; i < numchunk; i++)
                {
                    // Each new chunk goes right after the last data chunk and before the suffix,
                    // then becomes the new last chunk.
                    PageEventArgs arg = new PageEventArgs();
                    arg.screen = new byte[Colors];
                    arg.invoke = modelTop;
                    arg.handling = modelTop.handling;
                    modelTop.handling = arg;

                    modelTop = arg;

                    panelTarget.invoke = modelTop;
                    eventListener += Colors;
                }
            }

            if (count <= lookupSupport.screen.Length - generatorItem)
            {
                Array.Copy(buffer, offset, lookupSupport.screen, generatorItem, count);
                generatorItem += count;
                lookupSupport.reference = generatorItem;
            }
            else
            {
                // Fills the rest of the current chunk, then fills the following chunks one after
                // another. generatorItem ends as the fill level of the last chunk written.
                int copySize = lookupSupport.screen.Length - generatorItem;

                Array.Copy(buffer, offset, lookupSupport.screen, generatorItem, copySize);
                lookupSupport.reference = generatorItem + copySize;

                offset += copySize;

                lookupSupport = lookupSupport.handling;
                generatorItem = 0;

                int set = count - copySize;
                int write = 0;

                while (set > 0)
                {
                    write = Math.Min(set, lookupSupport.screen.Length);
                    Array.Copy(buffer, offset, lookupSupport.screen, 0, write);
                    lookupSupport.reference = write;

                    offset += write;

                    lookupSupport = lookupSupport.handling;
                    generatorItem = write;
                    set -= write;
                }

                // The loop ends one node past the last chunk written. If that node is the suffix,
                // the cursor steps back so later writes do not land in the suffix bytes.
                if (lookupSupport == panelTarget)
                {
                    lookupSupport = lookupSupport.invoke;
                }
            }

            parserData += count;
            generatorInfo += count;
        }

        public override void WriteByte(byte value)
        {
            nextReason[0] = value;
            Write(nextReason, 0, 1);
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
                // The walk starts at the first node. Empty nodes are passed over because any
                // offset is at least 0. It stops at the node holding the byte at offset, leaving
                // networkNote as the offset inside it, which is also the value returned.
                this.parserData = offset;

                feedPage = targetWeight;
                if (feedPage == null)
                {
                    feedPage = eventDevice;
                }

                while (offset >= feedPage.reference)
                {
                    offset -= feedPage.reference;
                    feedPage = feedPage.handling;
                }

                networkNote = (int)offset;

                return offset;
            }
            else
            {
                // Moving back one byte is the only relative move supported. It crosses into the
                // previous node when the cursor is at the start of a chunk.
                if (origin == SeekOrigin.Current && offset == -1)
                {
                    networkNote--;
                    if (networkNote < 0)
                    {
                        feedPage = feedPage.invoke;
                        networkNote = feedPage.reference - 1;
                    }

                    parserData--;

                    return offset;
                }
                else if (origin == SeekOrigin.End && offset == 0)
                {
                    return offset;
                }
            }

            throw new NotSupportedException();
        }

        public override int Peek()
        {
            throw new NotSupportedException();
        }

        public override void WriteTo(System.IO.Stream stream)
        {
            // Writes the chain in order, prefix first, using only each node's used bytes.
            for (PageEventArgs s = targetWeight ?? eventDevice; s != null; s = s.handling)
            {
                stream.Write(s.screen, 0, s.reference);
            }
        }

        public override PdfStream Clone()
        {
            return new StubScope(this);
        }

        public override byte[] ToArray()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The security handler receives each node's used bytes in chain order, after InsertBitmap
        /// with the object and generation numbers and before JoinImage. The output goes into a new
        /// PdfBlockStream.
        /// </summary>
        public override PdfStream Encrypt(PdfSecurityHandler securityHandler, int objectNumber, int generationNumber)
        {
            PdfBlockStream encryptedStream = new PdfBlockStream();

            securityHandler.InsertBitmap(objectNumber, generationNumber);

            for (PageEventArgs s = targetWeight ?? eventDevice; s != null; s = s.handling)
            {
                securityHandler.AddEmulator(s.screen, 0, s.reference, encryptedStream);
            }

            securityHandler.JoinImage(encryptedStream);

            return encryptedStream;
        }

        /// <summary>
        /// Same walk as Encrypt, but through an AssistantResolver wrapped around a new
        /// PdfBlockStream, with RegisterMemory called after the last node.
        /// </summary>
        public PdfStream DeleteWindow()
        {
            PdfBlockStream encryptedStream = new PdfBlockStream();
            AssistantResolver encryptDecrypt = new AssistantResolver(encryptedStream);

            for (PageEventArgs s = targetWeight ?? eventDevice; s != null; s = s.handling)
            {
                encryptDecrypt.QuotePlugin(s.screen, 0, s.reference);
            }

            encryptDecrypt.RegisterMemory();

            return encryptedStream;
        }

        #endregion
    }
}
