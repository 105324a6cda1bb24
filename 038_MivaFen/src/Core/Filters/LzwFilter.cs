/*
 * Decodes LZW-compressed data into a byte stream and encodes data through a separate compressing
 * writer. One ServerSettings object holds the code table, the early-change offset, the saved
 * starting values and a finished flag. BuildActivity fills that object, BeginDecode copies its
 * starting values into the working fields, and Decode reads variable-width codes, grows the table
 * and writes out each code's bytes. DisconnectPlugin runs BeginDecode before Decode, so a direct
 * caller of Decode must call BeginDecode first.
 */
using System.IO;
using MivaFen.Xamarin.Mac;
using MivaFen.Core.Cos;

namespace MivaFen.Core.Filters
{
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class LzwFilter
    {
        /// <summary>
        /// Created once by BuildActivity and kept across later BuildActivity calls; the decode
        /// working fields below are loaded from it by BeginDecode.
        /// </summary>
        ServerSettings state;
        BitStreamReader bitReader;

        /// <summary>
        /// Bit width used after a clear code (256) and stored in the state as the starting width.
        /// </summary>
        int initialCodeLength = 9;

        /// <summary>
        /// Working decode values: current width, last code read, previous code (-1 right after a
        /// clear) and the next free table slot.
        /// </summary>
        int codeLength;
        int code;
        int previousCode;
        int nextCode;
        int entryLength;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public LzwFilter(PdfCosDictionary decodeParms)
            : this(decodeParms, false)
        {
        }

        internal LzwFilter(PdfCosDictionary decodeParms, bool useAlternateReader)
        {
            BuildActivity(decodeParms, useAlternateReader);
        }

        internal int ProcessLine
        {
            get
            {
                return initialCodeLength;
            }
            // Updating the state too means the next BeginDecode starts at the new width, not only
            // the next clear code.
            set
            {
                initialCodeLength = value;
                this.state.ListDatabase = initialCodeLength;
            }
        }

        internal void BuildActivity(PdfCosDictionary decodeParms, bool useAlternateReader)
        {
            if (this.state == null)
            {
                this.state = new ServerSettings();
            }

            this.state.DisconnectCommand = false;

            // Early-change offset, 1 when there are no decode parameters or the key is absent; it
            // moves the width increase one code earlier.
            this.state.DisconnectPlugin = (decodeParms != null) ? 
                decodeParms.OrderStub(FileCollection.DetachQueue(452841), 1) : 1;

            // Codes 0-255 stand for themselves: first and last byte equal the code, length 1, no
            // prefix.
            for (int i = 0; i < 256; i++)
            {
                this.state.AllocateResource[i].PrintServer = (byte)i;
                this.state.AllocateResource[i].ConnectActivity = (byte)i;
                this.state.AllocateResource[i].ChangeNode = 1;
                this.state.AllocateResource[i].PrintDockingPane = -1;
            }

            // Slots from 258 up are filled during decoding; zeroing them also clears entries left
            // from an earlier use of the state.
            for (int i = 256; i < this.state.AllocateResource.Length; i++)
            {
                this.state.AllocateResource[i].PrintServer = 0;
                this.state.AllocateResource[i].ConnectActivity = 0;
                this.state.AllocateResource[i].ChangeNode = 0;
                this.state.AllocateResource[i].PrintDockingPane = -1;
            }

            this.state.ListDatabase = this.initialCodeLength;
            this.state.PrintActivity = -1;
            // 256 and 257 are the clear and end codes, so the first free slot is 258.
            this.state.ToggleForm = 258;
            this.state.TestStub = -1;

            // The alternate reader is stored in the BitStreamReader field, so Decode uses it
            // through the same calls.
            if (useAlternateReader == true)
            {
                this.bitReader = new DockingPaneStream();
            }
            else
            {
                this.bitReader = new BitStreamReader();
            }
        }


        /// <summary>
        /// Clears the finished flag so a later Decode call reads codes again instead of stopping at
        /// once.
        /// </summary>
        internal void DisconnectCommand()
        {
            state.DisconnectCommand = false;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void BeginDecode()
        {
            codeLength = state.ListDatabase;
            code = state.PrintActivity;
            previousCode = state.TestStub;
            nextCode = state.ToggleForm;
            entryLength = 0;
        }

        /// <summary>
        /// Decodes a <see cref="Stream"/> using the LZW algorithm.
        /// </summary>
        /// <param name="input"><see cref="Stream"/> to decode.</param>
        /// <returns>Decoded <see cref="Stream"/>.</returns>
        internal PdfBlockStream DisconnectPlugin(Stream input)
        {
            // Without this, the working fields would keep the values left by an earlier decode.
            BeginDecode();

            PdfBlockStream decodedStream = new PdfBlockStream();

            Decode(input, decodedStream);

            // Rewound so the caller can read the decoded bytes from the start.
            decodedStream.Position = 0;

            return decodedStream;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void Decode(Stream stream, Stream decodedStream)
        {
            bitReader.JoinPlugin(stream);

            while (true)
            {
                // Once an end code or end of input has set the flag, later calls write nothing.
                if (state.DisconnectCommand == true)
                {
                    break;
                }

                code = bitReader.ReadBits(codeLength);

                if (code == (-1))
                {
                    break;
                }

                // When the input is fully consumed and the reader has no bits left, decoding ends
                // before the code just read is processed.
                if (stream.Length == stream.Position)
                {
                    if (bitReader.NoMoreData == true)
                    {
                        state.DisconnectCommand = true;
                        return;
                    }
                }

                if (code == 257)
                {
                    state.DisconnectCommand = true;
                    return;
                }
                else if (code == 256)
                {
                    // Resets width and next slot; old entries from 258 up are overwritten as new
                    // ones are added.
                    codeLength = initialCodeLength;
                    nextCode = 258;
                    previousCode = -1;
                }
                else
                {
                    // Stops on a code not yet defined, past the table, or a multi-byte code
                    // straight after a clear.
                    if (code > nextCode || code >= state.AllocateResource.Length || (previousCode == -1 && code > 255))
                    {
                        break;
                    }

                    if (previousCode == -1)
                    {
                        previousCode = code;
                    }
                    else
                    {
                        if (nextCode < state.AllocateResource.Length)
                        {
                            state.AllocateResource[nextCode].PrintDockingPane = previousCode;
                            state.AllocateResource[nextCode].ConnectActivity = state.AllocateResource[previousCode].ConnectActivity;

                            // A new entry is its prefix's bytes plus one more byte, so it is one
                            // byte longer and keeps the prefix's first byte.
                            state.AllocateResource[nextCode].ChangeNode = (ushort)(state.AllocateResource[previousCode].ChangeNode + 1);

                            // Added byte is the first byte of the current code; if the code is the
                            // slot being defined, that first byte equals the prefix's first byte,
                            // set just above. Example: previous 97, code 258 gives entry 258 with
                            // bytes 97, 97.
                            if (code < nextCode)
                            {
                                state.AllocateResource[nextCode].PrintServer = state.AllocateResource[code].ConnectActivity;
                            }
                            else if (code == nextCode)
                            {
                                state.AllocateResource[nextCode].PrintServer = state.AllocateResource[nextCode].ConnectActivity;
                            }

                            nextCode++;

                            // Example with offset 1 at width 9: 512 - 1 - 1 = 510, so the width
                            // becomes 10 once nextCode reaches 511; with offset 0 it grows at 512.
                            if (nextCode > (1 << codeLength) - state.DisconnectPlugin - 1)
                            {
                                codeLength++;

                                // Width stays at most 12 bits.
                                if (codeLength > 12)
                                {
                                    codeLength = 12;
                                }
                            }

                            previousCode = code;
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (code > 255)
                    {
                        entryLength = state.AllocateResource[code].ChangeNode;

                        state.EnableMemory = 0;

                        state.BatchBuildTemplate = entryLength;

                        // Walks the prefix chain from the last byte backwards, filling the buffer
                        // from its end. Example for 258 (97, 97): slot 1 gets 97, then prefix 97
                        // puts 97 in slot 0, and its prefix -1 ends the walk.
                        for (int i = state.BatchBuildTemplate; i > 0; )
                        {
                            state.AllocateReference[--i] = state.AllocateResource[code].PrintServer;

                            code = state.AllocateResource[code].PrintDockingPane;

                            if (code < 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        state.AllocateReference[0] = (byte)code;

                        state.EnableMemory = 0;

                        state.BatchBuildTemplate = 1;
                    }

                    // EnableMemory is the read cursor over the BatchBuildTemplate bytes just
                    // built.
                    while (state.EnableMemory < state.BatchBuildTemplate)
                    {
                        decodedStream.WriteByte(state.AllocateReference[state.EnableMemory++]);
                    }
                }
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void Encode(Stream input, Stream output)
        {
            // Input is read in 1 MB chunks, each passed to the writer before the next read.
            byte[] buffer = new byte[1048576];

            ActivityInfo lzwStream = new ActivityInfo(new SelectionCollection(output), string.Empty);

            var result = lzwStream.ClearDisk();

            lzwStream.UnregisterXmlFile();

            int read;

            while ((read = input.Read(buffer, offset: 0, count: buffer.Length)) > 0)
            {
                result = lzwStream.ResolveControl(buffer, 0, read);
            }

            // Called after the last chunk so the writer can finish its output.
            result = lzwStream.RebuildIcon();
        }
    }
}
