/*
 * Decodes LZW-compressed PDF stream data and encodes raw bytes into it. Initialize builds the
 * string table and the starting values in a PluginAttribute. BeginDecode copies those values into
 * working fields. Decode then reads codes through a BitStreamReader, grows the table and writes
 * each code's bytes. Because the working fields stay on the instance, later Decode calls continue
 * the same code stream. Encode passes the work to MethodToken.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.Core.Filters
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LzwFilter
    {
        /// <summary>
        /// Holds the string table, the starting decoder values and the end-of-data flag; it is
        /// created once and reused by later Initialize calls.
        /// </summary>
        private PluginAttribute state;

        /// <summary>
        /// Initialize sets this to a FunctionToken in compatibility mode and to a plain
        /// BitStreamReader otherwise.
        /// </summary>
        private BitStreamReader reader;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LzwFilter(PdfCosDictionary decodeParms)
            : this(decodeParms, compatibilityMode: false)
        {
        }

        internal LzwFilter(PdfCosDictionary decodeParms, bool compatibilityMode)
        {
            // Set before Initialize, which copies it into state.SelectLine for BeginDecode.
            this.initialCodeWidth = 9;
            Initialize(decodeParms, compatibilityMode);
        }

        internal int InitialCodeWidth
        {
            get
            {
                return initialCodeWidth;
            }
            set
            {
                initialCodeWidth = value;
                // Keeps the state in step so the next BeginDecode starts at the new width.
                state.SelectLine = initialCodeWidth;
            }
        }

        internal void Initialize(PdfCosDictionary decodeParms, bool compatibilityMode)
        {
            if (state == null)
            {
                state = new PluginAttribute();
            }

            state.ClearStub = false;
            // Decides how early the code width grows. It is 1 when decodeParms is null; otherwise
            // it comes from HideIcon with key /EarlyChange and 1 as the second argument.
            state.SelectBitmap = ((decodeParms != null) ? decodeParms.HideIcon("/EarlyChange", 1) : 1);
            // Codes 0–255 stand for the single byte of the same value and have no prefix.
            for (int i = 0; i < 256; i++)
            {
                state.SortImage[i].Suffix = (byte)i;
                state.SortImage[i].FirstByte = (byte)i;
                state.SortImage[i].Length = 1;
                state.SortImage[i].Prefix = -1;
            }

            // Entries from 256 up are emptied, so codes 256 and 257 (clear and end-of-data) never
            // hold strings.
            for (int j = 256; j < state.SortImage.Length; j++)
            {
                state.SortImage[j].Suffix = 0;
                state.SortImage[j].FirstByte = 0;
                state.SortImage[j].Length = 0;
                state.SortImage[j].Prefix = -1;
            }

            state.SelectLine = initialCodeWidth;
            // Starting code, no previous code (-1), and 258 as the first free slot; BeginDecode
            // copies these out.
            state.BatchBuildDrive = -1;
            state.ReduceComponent = 258;
            state.UnregisterStub = -1;
            if (compatibilityMode)
            {
                reader = new FunctionToken();
            }
            else
            {
                reader = new BitStreamReader();
            }
        }

        internal void ClearEndOfData()
        {
            state.ClearStub = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginDecode()
        {
            codeWidth = state.SelectLine;
            code = state.BatchBuildDrive;
            previousCode = state.UnregisterStub;
            nextCode = state.ReduceComponent;
            outputLength = 0;
        }

        internal PdfBlockStream DecodeStream(Stream source)
        {
            BeginDecode();
            PdfBlockStream pdfBlockStream = new PdfBlockStream();
            Decode(source, pdfBlockStream);
            pdfBlockStream.Position = 0L;
            return pdfBlockStream;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Decode(Stream stream, Stream decodedStream)
        {
            // Attaches the source stream to the reader before any bits are taken.
            reader.CloseConnection(stream);
            // Once the end is recorded, further Decode calls write nothing until ClearEndOfData or
            // Initialize clears the flag.
            while (!state.ClearStub)
            {
                code = reader.ReadBits(codeWidth);
                if (code == -1)
                {
                    break;
                }

                // Code 257, or an exhausted stream with nothing left in the reader, ends decoding
                // without writing that code.
                if ((stream.Length == stream.Position && reader.NoMoreData) || code == 257)
                {
                    state.ClearStub = true;
                    return;
                }

                // A clear code resets the width and the next free code and forgets the previous
                // code; old entries stay but are overwritten later.
                if (code == 256)
                {
                    codeWidth = initialCodeWidth;
                    nextCode = 258;
                    previousCode = -1;
                    continue;
                }

                // A code may be at most the entry about to be made; anything larger, or past the
                // table, stops decoding.
                if (code > nextCode || code >= state.SortImage.Length)
                {
                    break;
                }

                if (previousCode == -1)
                {
                    previousCode = code;
                }
                else
                {
                    if (nextCode >= state.SortImage.Length)
                    {
                        break;
                    }

                    // The new entry is the previous string plus one byte, and it is built before
                    // output so a code equal to nextCode can be written. Example: previous 65
                    // ('A') and code 258 == nextCode give prefix 65, length 2 and suffix 'A', so
                    // the output is "AA".
                    state.SortImage[nextCode].Prefix = previousCode;
                    state.SortImage[nextCode].FirstByte = state.SortImage[previousCode].FirstByte;
                    state.SortImage[nextCode].Length = (ushort)(state.SortImage[previousCode].Length + 1);
                    if (code < nextCode)
                    {
                        state.SortImage[nextCode].Suffix = state.SortImage[code].FirstByte;
                    }
                    else if (code == nextCode)
                    {
                        state.SortImage[nextCode].Suffix = state.SortImage[nextCode].FirstByte;
                    }

                    nextCode++;
                    // Example: with width 9 and EarlyChange 1 the limit is 512 - 1 - 1 = 510, so
                    // width 10 starts when nextCode reaches 511; with EarlyChange 0 it waits for
                    // 512. The width is capped at 12.
                    if (nextCode > (1 << codeWidth) - state.SelectBitmap - 1)
                    {
                        codeWidth++;
                        if (codeWidth > 12)
                        {
                            codeWidth = 12;
                        }
                    }

                    // Saved here because the output walk below overwrites code.
                    previousCode = code;
                }

                // Codes above 257 are written by following prefixes from the last byte back,
                // filling the scratch buffer from its end; a string of length 3 fills positions 2,
                // 1, 0.
                if (code > 255)
                {
                    outputLength = state.SortImage[code].Length;
                    state.RebuildAssembly = 0;
                    state.ShowPlugin = outputLength;
                    int position = state.ShowPlugin;
                    if (position > 0)
                    {
                        do
                        {
                            state.UncheckAssembly[--position] = state.SortImage[code].Suffix;
                            code = state.SortImage[code].Prefix;
                            if (code < 0)
                            {
                                break;
                            }
                        }
                        while (position > 0);
                    }
                }
                else
                {
                    state.UncheckAssembly[0] = (byte)code;
                    state.RebuildAssembly = 0;
                    state.ShowPlugin = 1;
                }

                while (state.RebuildAssembly < state.ShowPlugin)
                {
                    decodedStream.WriteByte(state.UncheckAssembly[state.RebuildAssembly++]);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Encode(Stream input, Stream output)
        {
            // Input is fed in 1 MiB chunks until Read returns 0.
            byte[] buffer = new byte[1048576];
            MethodToken encoder = new MethodToken(new ActionAttribute(output), "");
            encoder.AllocateHashTable();
            encoder.BeginEncode();
            int read = input.Read(buffer, 0, buffer.Length);
            while (read > 0)
            {
                encoder.Encode(buffer, 0, read);
                read = input.Read(buffer, 0, buffer.Length);
            }

            // Writes the pending match, the end-of-data code and any partial byte, then flushes.
            encoder.EndEncode();
        }

        #region field
        private int initialCodeWidth;

        private int codeWidth;

        private int code;

        private int previousCode;

        private int nextCode;

        private int outputLength;

        #endregion
    }
}
