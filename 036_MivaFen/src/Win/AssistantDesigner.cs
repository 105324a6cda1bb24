/*
 * Parses a byte stream that arrives in chunks into a header followed by a sequence of segments.
 * DetachFunction builds a ProcessTable whose fields hold both a growable input buffer and the
 * current parse state. ClearPath appends each chunk to that buffer and then runs a state machine
 * over the unread bytes: first a fixed header, then segment headers through
 * ReferenceInvoker.EditOptions and segment bodies through ReferenceInvoker.ExitNode. ClearPath
 * returns 0 whenever it needs more input, so the caller keeps feeding chunks to the same table.
 * RebuildFunction and DisposePackage are big-endian integer readers used on that buffer.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class AssistantDesigner
    {
        /// <summary>
        /// The table starts in the fixed-header state unless options include the
        /// AssistantCollection.valuesCount flag; in that case it starts by reading segment headers.
        /// The input buffer is left null so that ClearPath sizes it on the first chunk.
        /// reasonInitialized counts parsed segments and previousId indexes the next segment whose
        /// body is handled. The four ActionInfo entries are added, not just reserved by capacity,
        /// so that nodeInitialized[0..3] can be indexed at once.
        /// </summary>
        internal static ProcessTable DetachFunction(AssistantCollection options, ProcessTable owner)
        {
            ProcessTable table = new ProcessTable
            {
                valuesCount = options,
                handlerCollection = owner,
                nextMessage = (((options & AssistantCollection.valuesCount) != AssistantCollection.valuesCount) ? StubToken.valuesCount : StubToken.handlerCollection),
                userDataLength = null,
                reasonInitialized = 0,
                rootQuery = 16,
                lockToken = new List<ReferenceInvoker>(16),
                previousId = 0,
                nodeAvailable = 0,
                variableToken = 4,
                nodeInitialized = new List<ActionInfo>(4)
            };
            for (int i = 0; i < table.variableToken; i++)
            {
                table.nodeInitialized.Add(new ActionInfo());
                table.nodeInitialized[i].valuesCount = TreeNodeResolver.valuesCount;
                table.nodeInitialized[i].handlerCollection = 0U;
                table.nodeInitialized[i].lockToken = null;
            }
            return table;
        }

        internal static int RebuildFunction(byte[] buffer)
        {
            return AssistantDesigner.RebuildFunction(buffer, 0);
        }

        /// <summary>
        /// Reads a big-endian 32-bit value. When fewer than five bytes remain from offset, the
        /// available bytes fill the high positions and the rest count as zero, so {0x12, 0x34} at
        /// offset 0 gives 0x12340000. An offset at or past the end returns 0.
        /// </summary>
        internal static int RebuildFunction(byte[] buffer, int offset)
        {
            if (offset + 4 >= buffer.Length)
            {
                if (offset >= buffer.Length)
                {
                    return 0;
                }
                int value = 0;
                for (int i = 0; i < buffer.Length - offset; i++)
                {
                    // Subtraction binds tighter than the shift, so (3 - i) << 3 gives shifts of
                    // 24, 16, 8 and 0 for i = 0 to 3.
                    value |= (int)buffer[offset + i] << (3 - i << 3);
                }
                return value;
            }
            else
            {
                return (int)buffer[offset] << 24 | (int)buffer[offset + 1] << 16 | (int)buffer[offset + 2] << 8 | (int)buffer[offset + 3];
            }
        }

        internal static int DisposePackage(byte[] buffer)
        {
            return AssistantDesigner.DisposePackage(buffer, 0);
        }

        /// <summary>
        /// Big-endian 16-bit read with no bounds check, so offset + 1 must lie inside buffer.
        /// </summary>
        internal static int DisposePackage(byte[] buffer, int offset)
        {
            return (int)buffer[offset] << 8 | (int)buffer[offset + 1];
        }

        /// <summary>
        /// In the table, lastCaption is the read position, lineAvailable is the end of the written
        /// bytes and keywordsID is the capacity. The method appends data, then advances the parse
        /// state as far as the buffered bytes allow. It returns 0 when it runs out of bytes or has
        /// finished, and returns the negative ExitNode result if a body fails; unread bytes stay
        /// buffered for the next call.
        /// </summary>
        internal static int ClearPath(ProcessTable table, byte[] data)
        {
            int length = data.Length;
            int minimumSize = 1024;
            // On the first call the capacity is the smallest power of two that holds the chunk,
            // never below 2048, because the loop doubles 1024 before testing. A 5000-byte chunk
            // goes 2048, 4096, then 8192.
            if (table.userDataLength == null)
            {
                int size = minimumSize;
                do
                {
                    size <<= 1;
                }
                while (size < length);
                table.userDataLength = new byte[size];
                table.keywordsID = size;
                table.lastCaption = 0U;
                table.lineAvailable = 0U;
            }
            else if ((long)table.lineAvailable + (long)length > (long)table.keywordsID)
            {
                // The unread bytes are moved to the front in place when the read position is at
                // most half the capacity and unread plus new bytes fit. Otherwise a larger
                // power-of-two buffer (at least 2048) is allocated and only the unread bytes are
                // copied into it.
                if ((long)table.lastCaption <= (long)(table.keywordsID >> 1) && (long)(table.lineAvailable - table.lastCaption) + (long)length <= (long)table.keywordsID)
                {
                    Buffer.BlockCopy(table.userDataLength, (int)table.lastCaption, table.userDataLength, 0, (int)(table.lineAvailable - table.lastCaption));
                }
                else
                {
                    byte[] array = null;
                    int newSize = minimumSize;
                    do
                    {
                        newSize <<= 1;
                    }
                    while ((long)newSize < (long)(table.lineAvailable - table.lastCaption) + (long)length);
                    array = new byte[newSize];
                    Buffer.BlockCopy(table.userDataLength, (int)table.lastCaption, array, 0, (int)(table.lineAvailable - table.lastCaption));
                    table.userDataLength = array;
                    table.keywordsID = newSize;
                }
                // Either way the unread bytes now start at index 0, so both positions shift down
                // by the old read position.
                table.lineAvailable -= table.lastCaption;
                table.lastCaption = 0U;
            }
            Buffer.BlockCopy(data, 0, table.userDataLength, (int)table.lineAvailable, length);
            table.lineAvailable += (uint)length;
            // Each pass handles one step of the state machine. The loop only exits by returning:
            // either the buffered bytes run short or the terminal state is reached.
            for (;;)
            {
                int consumed = 0;
                switch (table.nextMessage)
                {
                    // In the fixed header, byte 8 is a flag byte. If its bit 2 is clear, a
                    // big-endian 32-bit value follows at bytes 9 to 12 and the header is 13 bytes;
                    // otherwise the header is 9 bytes and parentHandler is 0. Bit 1 picks
                    // interleaved mode (header, body, header, body) or the mode where all segment
                    // headers come before any body.
                    case StubToken.valuesCount:
                        if (table.lineAvailable - table.lastCaption < 9U)
                        {
                            return 0;
                        }
                        table.captionLength = table.userDataLength[(int)table.lastCaption + 8];
                        if ((table.captionLength & 2) == 0)
                        {
                            if (table.lineAvailable - table.lastCaption < 13U)
                            {
                                return 0;
                            }
                            table.parentHandler = AssistantDesigner.RebuildFunction(table.userDataLength, (int)(table.lastCaption + 9U));
                            table.lastCaption += 13U;
                        }
                        else
                        {
                            table.parentHandler = 0;
                            table.lastCaption += 9U;
                        }
                        if ((table.captionLength & 1) != 0)
                        {
                            table.nextMessage = StubToken.handlerCollection;
                        }
                        else
                        {
                            table.nextMessage = StubToken.keywordsID;
                        }
                        break;
                    case StubToken.handlerCollection:
                    case StubToken.keywordsID:
                        {
                            // EditOptions reports in consumed how many bytes the header took. A
                            // null result means the header is incomplete, so nothing advances and
                            // the call waits for more input.
                            ReferenceInvoker segment = ReferenceInvoker.EditOptions(table, table.userDataLength, (int)table.lastCaption, (int)(table.lineAvailable - table.lastCaption), ref consumed);
                            if (segment == null)
                            {
                                return 0;
                            }
                            table.lastCaption += (uint)consumed;
                            table.lockToken.Add(segment);
                            table.reasonInitialized++;
                            // In headers-first mode, headers keep coming until one has the low six
                            // bits of handlerCollection equal to 51; after that the bodies are
                            // processed. In interleaved mode each header is followed directly by
                            // its body.
                            if (table.nextMessage == StubToken.keywordsID)
                            {
                                if ((segment.handlerCollection & 63U) == 51U)
                                {
                                    table.nextMessage = StubToken.lastCaption;
                                }
                            }
                            else
                            {
                                table.nextMessage = StubToken.userDataLength;
                            }
                            break;
                        }
                    case StubToken.userDataLength:
                    case StubToken.lastCaption:
                        {
                            // Bodies are taken in the order their headers were added. All
                            // keywordsID bytes of a body must be buffered before ExitNode runs.
                            ReferenceInvoker segment = table.lockToken[table.previousId];
                            if (segment.keywordsID > table.lineAvailable - table.lastCaption)
                            {
                                return 0;
                            }
                            int result = ReferenceInvoker.ExitNode(table, segment, table.userDataLength, (int)table.lastCaption);
                            table.lastCaption += (uint)segment.keywordsID;
                            table.previousId++;
                            // In headers-first mode the stream ends once every parsed segment's
                            // body has been handled. In interleaved mode control goes back to
                            // reading the next header.
                            if (table.nextMessage == StubToken.lastCaption)
                            {
                                if (table.previousId == table.reasonInitialized)
                                {
                                    table.nextMessage = StubToken.lineAvailable;
                                }
                            }
                            else
                            {
                                table.nextMessage = StubToken.handlerCollection;
                            }
                            // A negative result leaves the table in the terminal state, so later
                            // calls return 0 without parsing further.
                            if (result < 0)
                            {
                                table.nextMessage = StubToken.lineAvailable;
                                return result;
                            }
                            break;
                        }
                    // In the terminal state, further input is still appended to the buffer but is
                    // never parsed.
                    case StubToken.lineAvailable:
                        return 0;
                    default:
                        break;
                }
            }
        }
    }
}
