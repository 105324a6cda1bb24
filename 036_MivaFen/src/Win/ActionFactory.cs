/*
 * Feeds JBIG2 data into a DeviceTree decoder context. InsertMethod builds a context with an empty
 * segment list and four ConditionLayout entries. OrderDockingPane appends each chunk to the
 * context's buffer, then runs a state machine that parses the file header, reads segment headers
 * through AspectService.FindTemplate and decodes segment data through
 * AspectService.BatchBuildDatabase. It returns when more bytes are needed or decoding ends. The
 * buffer and its offsets stay in the context between calls, so data may arrive in several pieces.
 * ConnectActivity and RegisterClient read big-endian integers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class ActionFactory
    {
        public ActionFactory()
        {
        }

        /// <summary>
        /// globalContext is stored as lastPath. FormQueue passes a decoded globals context here for
        /// each page, and null when it decodes the globals themselves.
        /// </summary>
        internal static DeviceTree InsertMethod(MemorySettings options, DeviceTree globalContext)
        {
            DeviceTree decoder = new DeviceTree();
            decoder.lastFont = options;
            decoder.lastPath = globalContext;

            // The starting state is 1 when the lastFont option flag is set, otherwise 0.
            decoder.rootUrl = (DirectoryToken)((options & MemorySettings.lastFont) == MemorySettings.lastFont ? 1 : 0);
            // There is no buffer yet; the first OrderDockingPane call allocates it.
            decoder.wrapperCount = null;
            decoder.pathSet = 0;

            // This is the starting capacity of the segment list. lockEnabled counts segments whose
            // data has been processed.
            decoder.handlerInstance = 16;
            decoder.nameHandle = new List<AspectService>(decoder.handlerInstance);
            decoder.lockEnabled = 0;
            decoder.versionEnabled = 0;
            decoder.userDataCollection = 4;
            decoder.lastManager = new List<ConditionLayout>(decoder.userDataCollection);

            // The four ConditionLayout entries are created up front, each with lastFont, a zero
            // lastPath and no nameHandle.
            for (int i = 0; i < decoder.userDataCollection; i++)
            {
                decoder.lastManager.Add(new ConditionLayout());
                decoder.lastManager[i].lastFont = NetworkLoader.lastFont;
                decoder.lastManager[i].lastPath = 0u;
                decoder.lastManager[i].nameHandle = null;
            }

            return decoder;
        }

        internal static int ConnectActivity(byte[] data)
        {
            return ConnectActivity(data, 0);
        }

        /// <summary>
        /// Reads four bytes as a big-endian int. A leading byte of 0x80 or more gives a negative
        /// result.
        /// </summary>
        internal static int ConnectActivity(byte[] data, int offset)
        {
            if (offset + 4 < data.Length)
            {
                return (data[offset] << 24) + (data[offset + 1] << 16) + (data[offset + 2] << 8) + (data[offset + 3]);
            }
            else if (offset >= data.Length)
            {
                // An offset at or past the end gives 0.
                return 0;
            }
            else
            {
                // With fewer than four bytes left, the missing low bytes count as zero, so {0x12,
                // 0x34} gives 0x12340000.
                int ret = 0;
                for (int i = 0; i < data.Length - offset; i++)
                {
                    ret |= (data[offset + i] << ((3 - i) * 8));
                }

                return ret;
            }
        }

        internal static int RegisterClient(byte[] data)
        {
            return RegisterClient(data, 0);
        }

        /// <summary>
        /// Big-endian 16-bit read with no bounds check, so two bytes must exist at offset. For
        /// example, {0x01, 0x02} gives 258.
        /// </summary>
        internal static int RegisterClient(byte[] data, int offset)
        {
            return (data[offset] << 8) + (data[offset + 1]);
        }

        internal static int OrderDockingPane(DeviceTree context, byte[] data)
        {
            // wrapperCount is the buffer and propStoreHeader is its size. The bytes from
            // handlerHandle up to wrapperMap are the ones not yet consumed.
            int dataLength = data.Length;

            // add new data to the buffer
            int minBufferSize = 1024;
            if (context.wrapperCount == null)
            {
                // The first buffer is the smallest power of two, starting from 2048, that holds
                // the chunk. For example, 5000 bytes gives 8192.
                int i = minBufferSize;
                do { i <<= 1; }
                while (i < dataLength);

                context.wrapperCount = new byte[i];
                context.propStoreHeader = i;
                context.handlerHandle = 0;
                context.wrapperMap = 0;
            }
            else if (context.wrapperMap + dataLength > context.propStoreHeader)
            {
                // shift buffer data to 0 offset  
                if ((context.handlerHandle <= (context.propStoreHeader >> 1)) &&
                    (context.wrapperMap - context.handlerHandle + dataLength <= context.propStoreHeader))
                {
                    // Data is compacted in place when at most half the buffer has been consumed
                    // and the leftover plus the new bytes fit. The copy moves a range toward the
                    // front of the same array.
                    Buffer.BlockCopy(context.wrapperCount, (int)context.handlerHandle, context.wrapperCount, 0, (int)(context.wrapperMap - context.handlerHandle));
                }
                else // allocate new buffer
                {
                    byte[] newBuffer = null;
                    // Otherwise a new power-of-two buffer of at least 2048 bytes takes over the
                    // unconsumed bytes.
                    int i = minBufferSize;
                    do { i <<= 1; }
                    while (i < (context.wrapperMap - context.handlerHandle + dataLength));

                    newBuffer = new byte[i];
                    Buffer.BlockCopy(context.wrapperCount, (int)context.handlerHandle, newBuffer, 0, (int)(context.wrapperMap - context.handlerHandle));
                    context.wrapperCount = newBuffer;
                    context.propStoreHeader = i;
                }

                // Either way the unconsumed bytes now begin at 0, so the end offset moves back by
                // the old start.
                context.wrapperMap -= context.handlerHandle;
                context.handlerHandle = 0;
            }

            // copy data to buffer
            Buffer.BlockCopy(data, 0, context.wrapperCount, (int)context.wrapperMap, dataLength);
            // From here the loop moves between states without new input until one of them returns.
            context.wrapperMap += (uint)dataLength;

            // work until no more data to decode
            while (true)
            {
                int headerSize = 0;

                switch (context.rootUrl)
                {
                    // Expect a decomposition info segment
                    case DirectoryToken.lastFont:
                        {
                            // need at least 9 bytes to read first segment
                            if ((context.wrapperMap - context.handlerHandle) < 9)
                            {
                                return 0; // assume need more data
                            }

                            // The byte after the 8-byte identifier holds the header flags.
                            context.urlHandle = context.wrapperCount[context.handlerHandle + 8];

                            // page association is 0 or 1 byte
                            if ((context.urlHandle & 2) == 0)
                            {
                                // When flag bit value 2 is clear, a 4-byte big-endian count
                                // follows the flags and the header is 13 bytes; otherwise it is 9
                                // bytes.
                                if (((context.wrapperMap - context.handlerHandle)) < 13)
                                {
                                    return 0;
                                }

                                context.previousNode = ActionFactory.ConnectActivity(context.wrapperCount, (int)context.handlerHandle + 9);

                                context.handlerHandle += 13;
                            }
                            else
                            {
                                context.previousNode = 0;

                                context.handlerHandle += 9;
                            }
                            // Flag bit value 1 selects lastPath, where each segment header is
                            // followed by its data. Otherwise every header comes first
                            // (propStoreHeader), and the loop goes straight on to read them.
                            if ((context.urlHandle & 1) != 0)
                            {
                                context.rootUrl = DirectoryToken.lastPath;
                            }
                            else
                            {
                                context.rootUrl = DirectoryToken.propStoreHeader;
                                continue;
                            }
                        }
                        break;

                    // read segment headers, find their associated segments,
                        // skip to data and process
                    case DirectoryToken.lastPath:
                    // Both header states parse one segment header from the unconsumed bytes, and
                    // headerSize receives the number of bytes it used.
                    case DirectoryToken.propStoreHeader:
                        {
                            // decode the segment header and lookup the 
                                // corresponding segment
                            var segment = AspectService.FindTemplate(context, context.wrapperCount, (int)context.handlerHandle, (int)(context.wrapperMap - context.handlerHandle), ref headerSize);
                            if (segment == null)
                            {
                                return 0;  // failed to decode segment header
                            }

                            // update the buffer position
                            context.handlerHandle += (uint)headerSize;

                            // pathSet counts the headers read, while lockEnabled counts the
                            // segments whose data is done.
                            context.nameHandle.Add(segment);

                            context.pathSet++;

                            // if this segment completes the page, 
                                // proceed to processing the data
                            if (context.rootUrl == DirectoryToken.propStoreHeader)
                            {
                                // When all headers come first, header reading ends at a segment
                                // whose type (the low six bits of its flags) is 51, the JBIG2
                                // end-of-file type. Data processing then starts from the first
                                // saved segment.
                                if ((segment.lastPath & 0x3f) == 51)
                                {
                                    context.rootUrl = DirectoryToken.handlerHandle;
                                }
                            }
                            else
                            {
                                // In the lastPath layout, this header's data is read right away.
                                context.rootUrl = DirectoryToken.wrapperCount;
                                continue;
                            }
                        }
                        break;
                    // Segments are processed in the order their headers were added. The segment's
                    // propStoreHeader is its data length, which is checked against the buffered
                    // bytes before decoding.
                    case DirectoryToken.wrapperCount:
                    case DirectoryToken.handlerHandle:
                        {
                            // process segment data
                            AspectService segment = context.nameHandle[context.lockEnabled];
                            if (segment.propStoreHeader > context.wrapperMap - context.handlerHandle)
                            {
                                return 0;  // need more data
                            }

                            // fully decode the segment here
                            int result = AspectService.BatchBuildDatabase(context, segment, context.wrapperCount, (int)context.handlerHandle);
                            context.handlerHandle += segment.propStoreHeader;
                            context.lockEnabled++;

                            // if we're part of the way through a page because
                                // we're doing stripes, go back for more, otherwise wrap up
                                // and finish!
                            if (context.rootUrl == DirectoryToken.handlerHandle)
                            {
                                // Once every header read has had its data decoded, the layout is
                                // finished.
                                if (context.lockEnabled == context.pathSet)
                                {
                                    context.rootUrl = DirectoryToken.wrapperMap;
                                }
                            }
                            else
                            {
                                // The lastPath layout goes back to read the next header.
                                context.rootUrl = DirectoryToken.lastPath;
                            }
                            // propagate any error condition
                            if (result < 0)
                            {
                                context.rootUrl = DirectoryToken.wrapperMap;  // it's as good as over
                                return result;
                            }
                        }
                        break;
                    case DirectoryToken.wrapperMap:
                        {
                            // The finished state discards any buffered data that is left and
                            // returns.
                            context.handlerHandle = context.wrapperMap;
                            return 0;
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
