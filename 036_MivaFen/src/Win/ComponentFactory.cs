/*
 * Collects input bytes that arrive in chunks into a growing buffer on an XmlFileList and runs a
 * state machine over them: a fixed header, then segment headers parsed by
 * BuilderCollection.ProcessResource, then segment bodies passed to
 * BuilderCollection.PublishDatabase. AttachEditor must create the context first. CloneStore can
 * then be called any number of times with new chunks; all parse state lives on the context, so
 * each call resumes where the last one stopped. JoinLine and SortTeltanex are big-endian integer
 * readers that the decoders in this namespace also use.
 */
using System;
using System.Collections.Generic;
using BitMiracle.Jpeg2k;
using MivaFen;
using MivaFen.Core;

namespace MivaFen.Win
{
    internal class ComponentFactory
    {
        /// <summary>
        /// Builds a context in its starting state. If flags include IconQueue.reasonSet, the fixed
        /// header is skipped and parsing starts in LineContext.wrapperSet. globalContext is only
        /// stored, not read here.
        /// </summary>
        internal static XmlFileList AttachEditor(IconQueue flags, XmlFileList globalContext)
        {
            XmlFileList xmlFileList = new XmlFileList();
            xmlFileList.reasonSet = flags;
            xmlFileList.wrapperSet = globalContext;
            xmlFileList.messageMap = ((flags & IconQueue.reasonSet) == IconQueue.reasonSet) ? LineContext.wrapperSet : LineContext.reasonSet;
            xmlFileList.queryID = null;
            // containerToken counts parsed headers and session counts processed bodies; both start
            // at 0, and the segment list starts with room for 16 entries.
            xmlFileList.containerToken = 0;
            xmlFileList.variableLength = 16;
            xmlFileList.keywordsSet = new List<BuilderCollection>(xmlFileList.variableLength);
            xmlFileList.session = 0;
            xmlFileList.versionList = 0;
            xmlFileList.parentCaption = 4;
            // Four DomainAttribute slots are created up front, each reset to
            // ControlStack.reasonSet with a zero value and a null list.
            xmlFileList.rootLine = new List<DomainAttribute>(xmlFileList.parentCaption);
            for (int i = 0; i < xmlFileList.parentCaption; i++)
            {
                xmlFileList.rootLine.Add(new DomainAttribute());
                xmlFileList.rootLine[i].reasonSet = ControlStack.reasonSet;
                xmlFileList.rootLine[i].wrapperSet = 0u;
                xmlFileList.rootLine[i].keywordsSet = null;
            }
            return xmlFileList;
        }

        internal static int JoinLine(byte[] data)
        {
            return JoinLine(data, 0);
        }

        /// <summary>
        /// Reads a big-endian 32-bit value at offset. When exactly four bytes remain, the strict
        /// comparison sends the read down the byte loop, which gives the same result.
        /// </summary>
        internal static int JoinLine(byte[] data, int offset)
        {
            if (offset + 4 < data.Length)
            {
                return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
            }
            // An offset at or past the end yields 0 instead of throwing.
            if (offset >= data.Length)
            {
                return 0;
            }
            int value = 0;
            for (int i = 0; i < data.Length - offset; i++)
            {
                // The subtraction binds before the shift, so byte i lands at bit 24 - 8*i and
                // missing trailing bytes read as zero: remaining bytes AB CD give 0xABCD0000.
                value |= data[offset + i] << (3 - i << 3);
            }
            return value;
        }

        internal static int SortTeltanex(byte[] data)
        {
            return SortTeltanex(data, 0);
        }

        /// <summary>
        /// There is no bounds check, so offset + 1 must lie inside data.
        /// </summary>
        internal static int SortTeltanex(byte[] data, int offset)
        {
            return (data[offset] << 8) | data[offset + 1];
        }

        /// <summary>
        /// Appends data and then parses as far as the buffered bytes allow. valuesSet is the read
        /// position, dataPosition the write position and containerHeader the capacity; bytes
        /// between the two positions are pending. Returns 0 when more input is needed or parsing
        /// has finished, or a negative value from PublishDatabase.
        /// </summary>
        internal static int CloneStore(XmlFileList context, byte[] data)
        {
            int length = data.Length;
            int minBufferSize = 1024;
            if (context.queryID == null)
            {
                int bufferSize = minBufferSize;
                // The first buffer is the smallest power of two above 1024 that holds the chunk,
                // so it is at least 2048; a 3000-byte chunk gives 4096.
                do
                {
                    bufferSize <<= 1;
                }
                while (bufferSize < length);
                context.queryID = new byte[bufferSize];
                context.containerHeader = bufferSize;
                context.valuesSet = 0u;
                context.dataPosition = 0u;
            }
            else if (context.dataPosition + length > (long)(ulong)context.containerHeader)
            {
                // Pending bytes slide to the front only if the consumed space is at most half the
                // buffer and pending plus new bytes fit. Otherwise they move into a new
                // power-of-two buffer big enough for both.
                if (context.valuesSet <= context.containerHeader >> 1 && context.dataPosition - context.valuesSet + length <= (long)(ulong)context.containerHeader)
                {
                    Buffer.BlockCopy(context.queryID, (int)context.valuesSet, context.queryID, 0, (int)(context.dataPosition - context.valuesSet));
                }
                else
                {
                    byte[] newBuffer = null;
                    int newSize = minBufferSize;
                    do
                    {
                        newSize <<= 1;
                    }
                    while (newSize < context.dataPosition - context.valuesSet + length);
                    newBuffer = new byte[newSize];
                    Buffer.BlockCopy(context.queryID, (int)context.valuesSet, newBuffer, 0, (int)(context.dataPosition - context.valuesSet));
                    context.queryID = newBuffer;
                    context.containerHeader = newSize;
                }
                // Either way the positions are rebased so that pending data starts at index 0.
                context.dataPosition -= context.valuesSet;
                context.valuesSet = 0u;
            }
            Buffer.BlockCopy(data, 0, context.queryID, (int)context.dataPosition, length);
            context.dataPosition += (uint)length;
            // Each pass consumes one unit and may change state. The loop ends only by returning,
            // so one call keeps going while bytes suffice.
            while (true)
            {
                int consumed = 0;
                switch (context.messageMap)
                {
                    case LineContext.reasonSet:
                        // The header needs 9 bytes, and byte 8 is a flag byte. If bit 1 is clear,
                        // a 4-byte value follows in nodeSet, for 13 bytes in all; otherwise
                        // nodeSet is 0.
                        if (context.dataPosition - context.valuesSet < 9)
                        {
                            return 0;
                        }
                        context.colorToken = context.queryID[context.valuesSet + 8];
                        if ((context.colorToken & 2) == 0)
                        {
                            if (context.dataPosition - context.valuesSet < 13)
                            {
                                return 0;
                            }
                            context.nodeSet = JoinLine(context.queryID, (int)context.valuesSet + 9);
                            context.valuesSet += 13u;
                        }
                        else
                        {
                            context.nodeSet = 0;
                            context.valuesSet += 9u;
                        }
                        // Bit 0 of the flag byte picks the layout. Clear means all headers come
                        // first (containerHeader state); set means each header is followed by its
                        // body (wrapperSet state).
                        if ((context.colorToken & 1) == 0)
                        {
                            context.messageMap = LineContext.containerHeader;
                            break;
                        }
                        context.messageMap = LineContext.wrapperSet;
                        break;
                    case LineContext.wrapperSet:
                    case LineContext.containerHeader:
                        {
                            // A null result means the pending bytes don't hold a whole header.
                            // Nothing is consumed, and the call returns to wait for more input.
                            BuilderCollection builderCollection = BuilderCollection.ProcessResource(context, context.queryID, (int)context.valuesSet, (int)(context.dataPosition - context.valuesSet), ref consumed);
                            if (builderCollection == null)
                            {
                                return 0;
                            }
                            context.valuesSet += (uint)consumed;
                            context.keywordsSet.Add(builderCollection);
                            context.containerToken++;
                            // In the headers-first layout, headers keep being read until one whose
                            // low six bits of wrapperSet equal 51, after which the bodies are read
                            // in order. In the interleaved layout, the next step reads this
                            // header's body.
                            if (context.messageMap == LineContext.containerHeader)
                            {
                                if ((builderCollection.wrapperSet & 0x3F) == 51)
                                {
                                    context.messageMap = LineContext.valuesSet;
                                }
                            }
                            else
                            {
                                context.messageMap = LineContext.queryID;
                            }
                            break;
                        }
                    case LineContext.queryID:
                    case LineContext.valuesSet:
                        {
                            // session indexes the next unprocessed body. The segment's
                            // containerHeader is the body length, and processing waits until that
                            // many bytes are buffered.
                            BuilderCollection builderCollection = context.keywordsSet[context.session];
                            if (builderCollection.containerHeader > context.dataPosition - context.valuesSet)
                            {
                                return 0;
                            }
                            int result = BuilderCollection.PublishDatabase(context, builderCollection, context.queryID, (int)context.valuesSet);
                            // The read position always advances by the declared length, whatever
                            // PublishDatabase returned.
                            context.valuesSet += builderCollection.containerHeader;
                            context.session++;
                            if (context.messageMap == LineContext.valuesSet)
                            {
                                // Once every parsed header has had its body processed, the final
                                // state is entered, and the default case then returns 0 on every
                                // later call.
                                if (context.session == context.containerToken)
                                {
                                    context.messageMap = LineContext.dataPosition;
                                }
                            }
                            else
                            {
                                context.messageMap = LineContext.wrapperSet;
                            }
                            // A negative result still leaves the segment counted and the read
                            // position advanced, but it forces the final state.
                            if (result < 0)
                            {
                                context.messageMap = LineContext.dataPosition;
                                return result;
                            }
                            break;
                        }
                    default:
                        return 0;
                }
            }
        }
    }
}
