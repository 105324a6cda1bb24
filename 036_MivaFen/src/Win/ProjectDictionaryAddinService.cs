/*
 * Decodes LZW-compressed data with 9- to 12-bit codes, where 256 resets the table and 257 ends the
 * data. EditPlugin fills the state with the 256 single-byte entries and the starting values, and
 * QuoteMenu then reads codes, grows the table and writes the bytes of each code into a new stream.
 * The state object holds the table, a byte stack used to reverse each string, and a done flag.
 * Once that flag is set, later QuoteMenu calls return an empty stream until EditPlugin runs again.
 */
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    class ProjectDictionaryAddinService
    {
        // used for lzw decompression state.
        private BitmapOptionsAddinService state;

        internal ProjectDictionaryAddinService(PdfCosDictionary decodeParms)
        {
            this.EditPlugin(decodeParms);
        }

        internal void EditPlugin(PdfCosDictionary decodeParms)
        {
            if (this.state == null)
            {
                this.state = new BitmapOptionsAddinService();
            }

            this.state.ExitImage = false;
            // The early-change offset is read from the decode parameters and defaults to 1 when
            // there are no parameters.
            this.state.ExtractDrive = (decodeParms != null) ? decodeParms.EditCommand(VectorSiteAddinService.EditPlugin(112578), 1) : 1;

            // initialize table.
            for (int i = 0; i < 256; i++)
            {
                this.state.IncreaseStore[i].FormatConfig = (byte)i;
                this.state.IncreaseStore[i].EditNetwork = (byte)i;
                this.state.IncreaseStore[i].ConnectPane = 1;
                this.state.IncreaseStore[i].AddAddin = -1;
            }

            // Entries from 256 up are cleared, so no string from an earlier stream stays in the
            // table.
            for (int i = 256; i < 4096; i++)
            {
                this.state.IncreaseStore[i].FormatConfig = 0;
                this.state.IncreaseStore[i].EditNetwork = 0;
                this.state.IncreaseStore[i].ConnectPane = 0;
                this.state.IncreaseStore[i].AddAddin = -1;
            }

            this.state.Detach = 9;
            this.state.UnregisterCondition = -1;
            // Codes 256 and 257 are reserved, so the first entry added goes to slot 258.
            this.state.ExtractQueue = 258;

            this.state.DisableToolbar = -1;
        }

        /// <summary>
        /// Decompress a stream.
        /// </summary>
        /// <param name="input">Input stream to decompress.</param>
        /// <returns>Return decompressed stream.</returns>
        internal TreeNodeLoaderAddinService QuoteMenu(Stream input)
        {
            TreeNodeLoaderAddinService vd = new TreeNodeLoaderAddinService();
            int vnew = 0;
            int vcurrentBits = this.state.Detach;
            int vinputCode = this.state.UnregisterCondition;
            int voldCode = this.state.DisableToolbar;
            int vdictionaryPos = this.state.ExtractQueue;

            BitStreamReader vbsr = new BitStreamReader(input);
            while (!this.state.ExitImage)
            {
                vinputCode = vbsr.ReadBits(vcurrentBits);

                // When the input is at its end and the reader has no bits left, the value just
                // read is discarded and decoding stops.
                if ((input.Length == input.Position) && vbsr.NoMoreData)
                {
                    this.state.ExitImage = true;
                    break;
                }

                if (vinputCode == 257) // end of data.
                {
                    this.state.ExitImage = true;
                    break;
                }

                // The old entries past 257 are left in place but get overwritten, because the next
                // entry goes to 258 and the next code is treated as a fresh first code.
                if (vinputCode == 256) // reset.
                {
                    vcurrentBits = 9; // initial code length.
                    vdictionaryPos = 258; // dictionary start position.
                    voldCode = -1;
                    continue;
                }

                // codes must refer to an existing entry or the next one to be added.
                if ((vinputCode > vdictionaryPos) || (vinputCode >= this.state.IncreaseStore.Length) || ((voldCode == -1) && (vinputCode > 255)))
                {
                    // A code beyond the next free slot, or a first code after a reset that is not
                    // a literal byte, ends decoding without any error.
                    this.state.ExitImage = true;
                    break;
                }

                // The first code after the start or after a reset adds no entry; it only becomes
                // the previous code.
                if (voldCode == -1)
                {
                    voldCode = vinputCode;    
                }
                else if (vdictionaryPos >= this.state.IncreaseStore.Length)
                {
                    // dictionary is full; no more entries are added.
                    voldCode = vinputCode;
                }
                else
                {
                    // Add new item to dictionary. 
                    this.state.IncreaseStore[vdictionaryPos].AddAddin = voldCode;
                    // The new entry is the previous string plus one byte, so it shares that
                    // string's first byte and is one byte longer.
                    this.state.IncreaseStore[vdictionaryPos].EditNetwork = this.state.IncreaseStore[voldCode].EditNetwork;                    
                    this.state.IncreaseStore[vdictionaryPos].ConnectPane = (ushort)(this.state.IncreaseStore[voldCode].ConnectPane + 1);

                    if (vinputCode < vdictionaryPos)
                    {
                        // The added byte is the first byte of the current code's string.
                        this.state.IncreaseStore[vdictionaryPos].FormatConfig = this.state.IncreaseStore[vinputCode].EditNetwork;
                    }
                    else if (vinputCode == vdictionaryPos)
                    {
                        // For a code equal to the slot being filled, its first byte is the
                        // previous string's first byte, which was copied into this entry just
                        // above.
                        this.state.IncreaseStore[vdictionaryPos].FormatConfig = this.state.IncreaseStore[vdictionaryPos].EditNetwork;
                    }
                    vdictionaryPos++;                    

                    // Handle increment of bit length.
                    if (vdictionaryPos > ((1 << vcurrentBits) - this.state.ExtractDrive - 1))
                    {
                        // With early change 1 and 9 bits the limit is 512 - 1 - 1 = 510, so the
                        // width becomes 10 once the next slot reaches 511; with early change 0 it
                        // becomes 10 at 512. The width stays at 12 after that.
                        vcurrentBits++;
                        if (vcurrentBits > 12)
                        {
                            vcurrentBits = 12;
                        }
                    }

                    voldCode = vinputCode;
                }

                // handle bytes stacked up.
                if (vinputCode > 255)
                {
                    // Strings are stored as chains of prefixes from the last byte back to the
                    // first, so bytes are written into the stack from the end backwards. For
                    // example, a 2-byte entry with prefix 65 and last byte 66 gives stack[1] = 66,
                    // then stack[0] = 65, and the prefix -1 ends the chain.
                    vnew = this.state.IncreaseStore[vinputCode].ConnectPane;
                    this.state.GenerateBookmark = 0;
                    this.state.ProcessStream = vnew;
                    int i = this.state.ProcessStream;
                    do
                    {
                        this.state.CheckMethod[--i] = this.state.IncreaseStore[vinputCode].FormatConfig;
                        vinputCode = this.state.IncreaseStore[vinputCode].AddAddin;
                        if (vinputCode < 0) // reached the end of linked list.
                        {
                            break;
                        }                        
                    }
                    while (i > 0);
                }
                else
                {
                    // simple byte.
                    this.state.CheckMethod[0] = (byte)vinputCode;
                    this.state.GenerateBookmark = 0;
                    this.state.ProcessStream = 1;
                }

                // Copies the stacked bytes to the output in order.
                while (this.state.GenerateBookmark < this.state.ProcessStream)
                {
                    vd.WriteByte(this.state.CheckMethod[this.state.GenerateBookmark]);
                    this.state.GenerateBookmark++;
                }
            }

            // The output is rewound so the caller reads it from the start.
            vd.Position = 0;
            return vd;
        }
    }
}
