/*
 * Decodes JBIG2 image data embedded in a PDF into a page bitmap. Jbig2Decoder parses the optional
 * shared globals stream once into its own context. Each Decode call then builds a fresh context
 * that points at those globals and feeds it the whole encoded buffer through Jbig2Parser.DataIn.
 * It then completes and extracts the page and inverts the bits before writing them out. DataIn
 * keeps a growable byte buffer with read and write indices and drives a state machine over the
 * file header, segment headers and segment bodies. Whenever fewer bytes are buffered than the next
 * step needs, it returns 0 and resumes from the same state on the next call.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Win
{
    /// <summary>
    /// JBIG2 decoder that uses the optional global segments of a PDF image.
    /// </summary>
    internal class Jbig2Decoder
    {
        /// <summary>
        /// Context built from the JBIG2Globals stream, or null when the decode parameters have
        /// none; every Decode call on this instance reuses it as the parent of its page context.
        /// </summary>
        private Jbig2Context globals;

        internal Jbig2Decoder(PdfCosDictionary decodeParams)
        {
            this.globals = null;
            if (decodeParams != null)
            {
                // The as casts yield null when the entry is missing or is not a stream, so
                // decoding then simply proceeds without globals.
                PdfCosStream globalsStream = decodeParams[PdfNames.JBIG2Globals] as PdfCosStream;
                if (globalsStream != null)
                {
                    byte[] globalsData = (globalsStream.DecodedStream as PdfBlockStream).ToArray();
                    // Embedded mode makes the context start at SequentialHeader, because JBIG2
                    // data inside a PDF carries no file header.
                    this.globals = Jbig2Parser.CreateContext(Jbig2Options.Embedded, null);
                    Jbig2Parser.DataIn(this.globals, globalsData);
                }
            }
        }

        /// <summary>
        /// Decodes the JBIG2 data in the specified stream.
        /// </summary>
        /// <param name="input">Stream containing the encoded data.</param>
        /// <returns>A stream containing the decoded page image.</returns>
        internal PdfBlockStream Decode(Stream input)
        {
            PdfBlockStream result = new PdfBlockStream();
            Decode(input, result);
            return result;
        }

        /// <summary>
        /// Decodes the JBIG2 data in the specified stream and writes the page image to the output.
        /// </summary>
        /// <param name="input">Stream containing the encoded data.</param>
        /// <param name="output">Stream that receives the decoded page image.</param>
        internal void Decode(Stream input, PdfStream output)
        {
            // Reads the whole input in one call sized by input.Length, so the stream must support
            // Length; DataIn then sees all segments at once.
            byte[] data = new byte[input.Length];
            input.Read(data, 0, data.Length);
            // A new context per call keeps the segment and page state of one image out of the
            // next, while the globals context is shared.
            Jbig2Context context = Jbig2Parser.CreateContext(Jbig2Options.Embedded, this.globals);
            Jbig2Parser.DataIn(context, data);
            Jbig2Page.CompletePage(context);
            Jbig2Image image = Jbig2Page.PageOut(context);
            // Flips every bit, so a byte 0xF0 becomes 0x0F: JBIG2 uses 1 for black, while the PDF
            // image samples expect 0 for black.
            for (int i = 0; i < image.Data.Length; i++)
            {
                image.Data[i] = (byte)(image.Data[i] ^ 255);
            }
            output.Write(image.Data, 0, image.Data.Length);
            // Rewinds so the caller reads the decoded image from its start.
            output.Position = 0L;
        }
    }

    /// <summary>
    /// JBIG2 context creation and segment parsing.
    /// </summary>
    internal class Jbig2Parser
    {
        public Jbig2Parser()
        {
        }

        /// <summary>
        /// Creates a new decoding context.
        /// </summary>
        internal static Jbig2Context CreateContext(Jbig2Options options, Jbig2Context globalContext)
        {
            Jbig2Context context = new Jbig2Context();
            context.Options = options;
            context.GlobalContext = globalContext;
            // Without Embedded the context first expects a file header; with it, parsing starts
            // directly at a segment header in sequential order.
            context.State = (options & Jbig2Options.Embedded) != Jbig2Options.Embedded ? Jbig2FileState.FileHeader : Jbig2FileState.SequentialHeader;
            context.Buffer = null;
            context.SegmentCount = 0;
            // This is only an initial capacity; Segments is a List and grows past 16 by itself.
            context.MaxSegmentCount = 16;
            context.Segments = new List<Jbig2Segment>(context.MaxSegmentCount);
            context.SegmentIndex = 0;
            context.CurrentPage = 0;
            context.MaxPageIndex = 4;
            context.Pages = new List<Jbig2Page>(context.MaxPageIndex);
            // Pre-fills MaxPageIndex (four) slots, each marked Free with page number 0 and no
            // image.
            for (int i = 0; i < context.MaxPageIndex; i++)
            {
                context.Pages.Add(new Jbig2Page());
                context.Pages[i].State = Jbig2PageState.Free;
                context.Pages[i].Number = 0u;
                context.Pages[i].Image = null;
            }
            return context;
        }

        /// <summary>
        /// Reads a big endian 32 bit integer.
        /// </summary>
        internal static int GetInt32(byte[] data)
        {
            return GetInt32(data, 0);
        }

        /// <summary>
        /// Reads a big endian 32 bit integer, missing bytes at the end of data are read as zero.
        /// </summary>
        internal static int GetInt32(byte[] data, int offset)
        {
            // The fast path runs only when offset + 4 < Length, so a read ending exactly at the
            // last byte takes the loop below, which yields the same value.
            if (offset + 4 < data.Length)
            {
                return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
            }
            if (offset >= data.Length)
            {
                return 0;
            }
            int result = 0;
            // Each remaining byte i is shifted left by 8 × (3 − i); with 6 bytes and offset 3 the
            // bytes land at shifts 24, 16 and 8, and the low byte stays zero.
            for (int i = 0; i < data.Length - offset; i++)
            {
                result |= data[offset + i] << ((3 - i) << 3);
            }
            return result;
        }

        /// <summary>
        /// Reads a big endian 16 bit integer.
        /// </summary>
        internal static int GetUInt16(byte[] data)
        {
            return GetUInt16(data, 0);
        }

        /// <summary>
        /// Reads a big endian 16 bit integer.
        /// </summary>
        internal static int GetUInt16(byte[] data, int offset)
        {
            // There is no bounds check, so offset + 1 must lie inside data.
            return data[offset] << 8 | data[offset + 1];
        }

        /// <summary>
        /// Appends data to the context buffer and parses all the complete segments.
        /// </summary>
        internal static int DataIn(Jbig2Context context, byte[] data)
        {
            int length = data.Length;
            int initialSize = 1024;
            // On the first call the size starts at 1024 and is doubled until it holds the data, so
            // it is always at least 2048; for 3000 bytes it goes 2048, then 4096.
            if (context.Buffer == null)
            {
                int bufferSize = initialSize;
                do
                {
                    bufferSize <<= 1;
                } while (bufferSize < length);
                context.Buffer = new byte[bufferSize];
                context.BufferSize = bufferSize;
                context.ReadIndex = 0u;
                context.WriteIndex = 0u;
            }
            else if (context.WriteIndex + length > context.BufferSize)
            {
                // When the new data won't fit after WriteIndex, unread bytes are slid to the front
                // if ReadIndex is in the first half and everything fits. Otherwise a new
                // power-of-two buffer of at least 2048 bytes is allocated for the unread bytes
                // plus the new data.
                if (context.ReadIndex <= context.BufferSize >> 1 && context.WriteIndex - context.ReadIndex + length <= context.BufferSize)
                {
                    System.Buffer.BlockCopy(context.Buffer, (int)context.ReadIndex, context.Buffer, 0, (int)(context.WriteIndex - context.ReadIndex));
                }
                else
                {
                    byte[] newBuffer = null;
                    int newSize = initialSize;
                    do
                    {
                        newSize <<= 1;
                    } while (newSize < context.WriteIndex - context.ReadIndex + length);
                    newBuffer = new byte[newSize];
                    System.Buffer.BlockCopy(context.Buffer, (int)context.ReadIndex, newBuffer, 0, (int)(context.WriteIndex - context.ReadIndex));
                    context.Buffer = newBuffer;
                    context.BufferSize = newSize;
                }
                // Either way the unread bytes now start at 0, so both indices shift down by the
                // old ReadIndex.
                context.WriteIndex -= context.ReadIndex;
                context.ReadIndex = 0u;
            }
            System.Buffer.BlockCopy(data, 0, context.Buffer, (int)context.WriteIndex, length);
            context.WriteIndex += (uint)length;
            // Runs steps until one needs more bytes than are buffered, a body fails, or the end
            // state is reached; a return of 0 means wait for more data, not an error.
            while (true)
            {
                int headerSize = 0;
                Jbig2Segment segment;
                switch (context.State)
                {
                    case Jbig2FileState.FileHeader:
                        if (context.WriteIndex - context.ReadIndex < 9u)
                        {
                            return 0;
                        }
                        // Byte 8 is the flags byte, which follows the eight-byte identification
                        // string.
                        context.FileHeaderFlags = context.Buffer[(int)context.ReadIndex + 8];
                        // Flag bit 1 clear means a four-byte page count follows, making the header
                        // 13 bytes; when it is set, the count is unknown and recorded as 0.
                        if ((context.FileHeaderFlags & 2) == 0)
                        {
                            if (context.WriteIndex - context.ReadIndex < 13u)
                            {
                                return 0;
                            }
                            context.PageCount = GetInt32(context.Buffer, (int)context.ReadIndex + 9);
                            context.ReadIndex += 13u;
                        }
                        else
                        {
                            context.PageCount = 0;
                            context.ReadIndex += 9u;
                        }
                        // Flag bit 0 selects sequential organisation, where each header is
                        // followed by its body; otherwise all headers come first and the bodies
                        // follow.
                        if ((context.FileHeaderFlags & 1) != 0)
                        {
                            context.State = Jbig2FileState.SequentialHeader;
                        }
                        else
                        {
                            context.State = Jbig2FileState.RandomHeaders;
                        }
                        break;
                    case Jbig2FileState.SequentialHeader:
                    case Jbig2FileState.RandomHeaders:
                        // A null result means the buffered bytes don't yet hold a full header;
                        // otherwise headerSize reports how many bytes the header took.
                        segment = Jbig2Segment.ParseSegmentHeader(context, context.Buffer, (int)context.ReadIndex, (int)(context.WriteIndex - context.ReadIndex), ref headerSize);
                        if (segment == null)
                        {
                            return 0;
                        }
                        context.ReadIndex += (uint)headerSize;
                        context.Segments.Add(segment);
                        context.SegmentCount++;
                        if (context.State == Jbig2FileState.RandomHeaders)
                        {
                            // In random-access mode headers keep accumulating until one whose low
                            // six flag bits equal 51, the end-of-file segment type, and then the
                            // bodies are read.
                            if ((segment.Flags & 63) == 51)
                            {
                                context.State = Jbig2FileState.RandomBodies;
                            }
                        }
                        else
                        {
                            context.State = Jbig2FileState.SequentialBody;
                        }
                        break;
                    case Jbig2FileState.SequentialBody:
                    case Jbig2FileState.RandomBodies:
                        // Bodies are matched to headers by SegmentIndex, in the order the headers
                        // were stored.
                        segment = context.Segments[context.SegmentIndex];
                        // A body is parsed only once all of its DataLength bytes are buffered.
                        if (segment.DataLength > context.WriteIndex - context.ReadIndex)
                        {
                            return 0;
                        }
                        int code = Jbig2Segment.ParseSegment(context, segment, context.Buffer, (int)context.ReadIndex);
                        // ReadIndex and SegmentIndex advance even when parsing failed, before the
                        // error is returned below.
                        context.ReadIndex += segment.DataLength;
                        context.SegmentIndex++;
                        if (context.State == Jbig2FileState.RandomBodies)
                        {
                            if (context.SegmentIndex == context.SegmentCount)
                            {
                                context.State = Jbig2FileState.EndOfFile;
                            }
                        }
                        else
                        {
                            context.State = Jbig2FileState.SequentialHeader;
                        }
                        // A negative code stops the machine for good: later DataIn calls land in
                        // EndOfFile and return 0.
                        if (code < 0)
                        {
                            context.State = Jbig2FileState.EndOfFile;
                            return code;
                        }
                        break;
                    case Jbig2FileState.EndOfFile:
                        return 0;
                }
            }
        }
    }
}
