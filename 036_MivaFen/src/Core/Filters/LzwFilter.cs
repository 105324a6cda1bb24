/*
 * Decodes PDF LZW data, reading codes of 9 to 12 bits and rebuilding strings from a code table
 * held in a WindowLoader. The constructor runs FindComponent, which resets the table and picks a
 * bit reader. BeginDecode copies the saved starting values into the working fields, and Decode
 * then reads codes, grows the table and writes the bytes. BatchBuildDatabase runs BeginDecode and
 * Decode into a new stream and rewinds it. Encode passes input in chunks to a separate encoder.
 */
using System.IO;
using MivaFen.Win;
using MivaFen.Core.Cos;
using System.ComponentModel;

namespace MivaFen.Core.Filters
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LzwFilter
    {
        /// <summary>
        /// Holds the table, the output stack and the starting values. It is created once and kept
        /// across FindComponent calls.
        /// </summary>
        private WindowLoader state;
        private BitStreamReader bitReader;
        /// <summary>
        /// A clear-table code restores this width. SelectDisk can change it after construction and
        /// also updates the saved starting width.
        /// </summary>
        private int initialCodeLength = 9;

        /// <summary>
        /// BeginDecode loads these working copies. Decode advances them and never writes them back,
        /// so a second Decode call carries on from where the first stopped.
        /// </summary>
        private int codeLength;
        private int code;
        private int oldCode;
        private int nextCode;
        private int stringLength;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LzwFilter(PdfCosDictionary decodeParms)
            : this(decodeParms, false)
        {
        }

        internal LzwFilter(PdfCosDictionary decodeParms, bool useAlternateReader)
        {
            FindComponent(decodeParms, useAlternateReader);
        }

        internal int SelectDisk
        {
            get { return initialCodeLength; }
            set
            {
                initialCodeLength = value;
                // The next BeginDecode picks up this width as well.
                state.OpenRegistry = initialCodeLength;
            }
        }

        internal void FindComponent(PdfCosDictionary decodeParms, bool useAlternateReader)
        {
            // The table is allocated only once; later calls only reset its entries.
            if (this.state == null) this.state = new WindowLoader();

            this.state.ReduceGroup = false;
            // The value comes from the decode parameters and is 1 when there are none. Decode
            // subtracts it when deciding when the code width grows.
            this.state.BatchBuildDatabase = decodeParms != null ? decodeParms.SplitCommand(ActivatorEditor.ConnectActivity(487505), 1) : 1;

            int i;
            // Entries 0 to 255 are the one-byte strings: first and last byte equal the code, the
            // length is 1 and there is no parent (-1).
            for (i = 0; i < 256; i++)
            {
                this.state.IncreaseSelection[i].GenerateToolbar = (byte)i;
                this.state.IncreaseSelection[i].FindTemplate = (byte)i;
                this.state.IncreaseSelection[i].DisconnectMemory = 1;
                this.state.IncreaseSelection[i].SelectSolution = -1;
            }

            // Entries above 255 are cleared so that no strings from an earlier run survive a
            // reset.
            for (int ii = 256; ii < this.state.IncreaseSelection.Length; ii++)
            {
                this.state.IncreaseSelection[ii].GenerateToolbar = 0;
                this.state.IncreaseSelection[ii].FindTemplate = 0;
                this.state.IncreaseSelection[ii].DisconnectMemory = 0;
                this.state.IncreaseSelection[ii].SelectSolution = -1;
            }

            this.state.OpenRegistry = initialCodeLength;
            this.state.DisconnectFile = -1;
            this.state.OrderEditor = 258; // 256 = clear table marker, 257 = eod marker
            this.state.AllocatePartition = -1;

            // Decode calls only BitStreamReader members, so it runs the same way with either
            // reader.
            if (useAlternateReader)
            { this.bitReader = new EmulatorManager(); }
            else
            { this.bitReader = new BitStreamReader(); }
        }

        internal void ReduceGroup()
        {
            // BeginDecode does not clear this end flag. A filter that has reached the end produces
            // nothing more until this method or FindComponent runs.
            state.ReduceGroup = false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginDecode()
        {
            codeLength = state.OpenRegistry;
            code = state.DisconnectFile;
            oldCode = state.AllocatePartition;
            nextCode = state.OrderEditor;
            stringLength = 0;
        }

        internal PdfBlockStream BatchBuildDatabase(Stream stream)
        {
            BeginDecode();
            PdfBlockStream decodedStream = new PdfBlockStream();
            Decode(stream, decodedStream);
            decodedStream.Position = 0;
            return decodedStream;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Decode(Stream stream, Stream decodedStream)
        {
            // Points the bit reader at the input before the code loop starts.
            bitReader.OrderDockingPane(stream);

            while (true)
            {
                // The flag is set by an end-of-data code or by running out of input, and it stops
                // decoding at once.
                if (state.ReduceGroup) break;

                code = bitReader.ReadBits(codeLength);

                if (code == -1) // unexpected eod marker
                    break;

                // When both the stream and the reader are exhausted the flag is set, but the
                // current code is still handled before the loop stops.
                if (stream.Length == stream.Position && bitReader.NoMoreData)
                { state.ReduceGroup = true; }

                if (code == 257) // eod marker
                { state.ReduceGroup = true; return; }

                if (code == 256) // clear table
                {
                    // A clear code restores the starting width and the first free code, and
                    // forgets the previous code. Old entries above 257 stay in the table and are
                    // overwritten as new codes are added.
                    codeLength = initialCodeLength;
                    nextCode = 258;
                    oldCode = -1;
                }
                else
                {
                    // Codes beyond the next free code are rejected. After a clear, only a literal
                    // byte may come first.
                    if (code > nextCode || (oldCode == -1 && code > 255))
                    {
                        break;
                    }

                    if (oldCode == -1)
                    {
                        // The first code after a clear adds no entry; it only becomes the prefix
                        // for the next code.
                        oldCode = code;
                    }
                    else
                    {
                        if (nextCode >= state.IncreaseSelection.Length)
                        {
                            break;
                        }

                        // The new entry is the previous code's string plus one byte: same first
                        // byte, length one more, with the previous code as parent. For example, 65
                        // ('A') then 66 ('B') gives entry 258 with parent 65, first byte 'A',
                        // length 2 and last byte 'B'.
                        state.IncreaseSelection[nextCode].SelectSolution = oldCode;
                        state.IncreaseSelection[nextCode].FindTemplate = state.IncreaseSelection[oldCode].FindTemplate;
                        state.IncreaseSelection[nextCode].DisconnectMemory = (ushort)(state.IncreaseSelection[oldCode].DisconnectMemory + 1);
                        // A code already in the table supplies its own first byte as the new
                        // entry's last byte.
                        if (code < nextCode)
                        {
                            state.IncreaseSelection[nextCode].GenerateToolbar = state.IncreaseSelection[code].FindTemplate;
                        }
                        else if (code == nextCode)
                        {
                            // A code equal to the entry being built refers to itself. Its last
                            // byte is then its own first byte, which is the first byte of the
                            // previous string.
                            state.IncreaseSelection[nextCode].GenerateToolbar = state.IncreaseSelection[nextCode].FindTemplate;
                        }

                        // The width grows once nextCode passes (1 << width) - value - 1. With a
                        // value of 1 and width 9 the limit is 510, so the width becomes 10 when
                        // nextCode reaches 511; with 0 the change comes at 512. The width stops at
                        // 12.
                        nextCode++;

                        // next free entry is outside 
                        if (nextCode > (1 << codeLength) - state.BatchBuildDatabase - 1)
                        {
                            codeLength++;
                            if (codeLength > 12)
                            {
                                codeLength = 12;
                            }
                        }
                        oldCode = code;
                    }

                    if (code > 255)
                    {
                        // Decoding ends on a string longer than the output stack.
                        stringLength = state.IncreaseSelection[code].DisconnectMemory;
                        if (stringLength > state.ConnectMemory.Length)
                        {
                            break;
                        }
                        state.ChangePlugin = 0;
                        state.EditDatabase = stringLength;

                        // Follows parent links from the code back to its first byte, filling the
                        // stack from the end so the bytes come out in order. A negative parent
                        // stops the walk.
                        for (int i = state.EditDatabase; i > 0; i--)
                        {
                            state.ConnectMemory[i-1] = state.IncreaseSelection[code].GenerateToolbar;
                            code = state.IncreaseSelection[code].SelectSolution;
                            if (code < 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A literal code is its own single byte.
                        state.ConnectMemory[0] = (byte)code;
                        state.ChangePlugin = 0;
                        state.EditDatabase = 1;
                    }

                    while (state.ChangePlugin < state.EditDatabase)
                    {
                        decodedStream.WriteByte(state.ConnectMemory[state.ChangePlugin]);
                        state.ChangePlugin++;
                    } // while
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Encode(Stream input, Stream output)
        {
            // Input is read and passed on in chunks of up to 1 MiB.
            byte[] buffer = new byte[1024 * 1024];

            ActivatorService encoder = new ActivatorService(new DatabaseSerializer(output), "");
            bool res1, res2, res3;

            // These two calls run before any data is passed, and DeleteOptions runs once after the
            // last chunk.
            res1 = encoder.SelectToolbar();
            res2 = encoder.DeployEmulator();

            int count = input.Read(buffer, 0, buffer.Length);
            while (count > 0)
            {
                res3 = encoder.DisableSelection(buffer, 0, count);
                count = input.Read(buffer, 0, buffer.Length);
            }

            var res4 = encoder.DeleteOptions();
        }
    }
}
