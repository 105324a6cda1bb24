/*
 * Decodes LZW-coded bytes one variable-width code at a time, and encodes by passing the data
 * through ComponentType. The decoder keeps its dictionary and flags in a PartitionEditor.
 * SelectTreeNode builds that state, BeginDecode copies its counters into working fields, and
 * Decode reads codes through a bit reader, grows the dictionary and writes each decoded string to
 * the output. DeleteNode runs that sequence on a whole stream and returns a PdfBlockStream rewound
 * to its start. Encode streams its input in 1 MiB chunks through a ComponentType that packs the
 * codes into the output.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// Decodes and encodes data using LZW compression.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class LzwFilter
    {
        /// <summary>
        /// Initializes a new instance of the LzwFilter class.
        /// </summary>
        /// <param name="decodeParms">Cos Dictionary with the decoding settings.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LzwFilter(PdfCosDictionary decodeParms)
          : this(decodeParms, false)
        {
        }

        internal LzwFilter(PdfCosDictionary decodeParms, bool useNetworkStream)
        {
            // This must be set before SelectTreeNode runs, because SelectTreeNode copies this
            // width into the state as the starting code size.
            this.initialCodeBits = 9;
            this.SelectTreeNode(decodeParms, useNetworkStream);
        }

        /// <summary>
        /// Gets or sets the starting code width. Setting it also updates the state, so the next
        /// BeginDecode starts at the new width, and so does every clear code (256).
        /// </summary>
        internal int DisposeMethod
        {
            get => this.initialCodeBits;
            set
            {
                this.initialCodeBits = value;
                this.state.CloneTextFile = this.initialCodeBits;
            }
        }

        /// <summary>
        /// Resets the decoder to its initial dictionary. An existing PartitionEditor is reused, so
        /// calling this again restarts decoding without reallocating the 8192-entry table. A new
        /// reader is created on every call.
        /// </summary>
        internal void SelectTreeNode(PdfCosDictionary decodeParms, bool useNetworkStream)
        {
            if (this.state == null)
            {
                this.state = new PartitionEditor();
            }
            this.state.UncheckNode = false;
            // Decode's width test reads this value. It comes from the decode parameters and
            // defaults to 1 when there are none. With 1 the code width grows one code earlier than
            // with 0.
            this.state.DeleteNode = decodeParms?.ChangeConnection(ClientSettings.CloneDirectory(452534), 1) ?? 1;
            // Entries 0-255 are the single-byte strings: the first and last byte equal the code,
            // the length is 1 and there is no prefix (-1).
            for (var i = 0; i < 256; i++)
            {
                this.state.FindPlugin[i].DisconnectFile = (byte)i;
                this.state.FindPlugin[i].DisposeMethod = (byte)i;
                this.state.FindPlugin[i].ListPage = 1;
                this.state.FindPlugin[i].AddOutline = -1;
            }
            // Entries 256 and up start empty. Decode fills them from 258 onward, because 256
            // (clear) and 257 (end) are control codes.
            for (var j = 256; j < this.state.FindPlugin.Length; j++)
            {
                this.state.FindPlugin[j].DisconnectFile = 0;
                this.state.FindPlugin[j].DisposeMethod = 0;
                this.state.FindPlugin[j].ListPage = 0;
                this.state.FindPlugin[j].AddOutline = -1;
            }
            this.state.CloneTextFile = this.initialCodeBits;
            // A previous code of -1 means no code has been read yet, so the first code adds no
            // dictionary entry.
            this.state.ReplaceGroup = -1;
            this.state.UncheckGroup = 258;
            this.state.ResolveActivity = -1;
            if (useNetworkStream)
            {
                this.reader = new MivaFen.Mono.NetworkStream();
                return;
            }
            this.reader = new BitStreamReader();
        }

        /// <summary>
        /// Clears only the finished flag, which lets Decode run again with the dictionary and
        /// counters it already has.
        /// </summary>
        internal void UncheckNode()
        {
            this.state.UncheckNode = false;
        }

        /// <summary>
        /// Begins data decoding.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void BeginDecode()
        {
            // Copies the starting width and counters from the state into working fields. Decode
            // relies on these, so this must run after SelectTreeNode and before the first Decode.
            this.codeBits = this.state.CloneTextFile;
            this.code = this.state.ReplaceGroup;
            this.previousCode = this.state.ResolveActivity;
            this.nextCode = this.state.UncheckGroup;
            this.sequenceLength = 0;
        }

        /// <summary>
        /// Decodes all of inputStream from a fresh start into a new PdfBlockStream, then rewinds it
        /// to position 0 so the caller reads from the beginning.
        /// </summary>
        internal PdfBlockStream DeleteNode(Stream inputStream)
        {
            this.BeginDecode();
            var pdfBlockStream = new PdfBlockStream();
            this.Decode(inputStream, pdfBlockStream);
            pdfBlockStream.Position = 0L;
            return pdfBlockStream;
        }

        /// <summary>
        /// Decodes data from input stream and writes it to output stream.
        /// </summary>
        /// <param name="stream">Input stream</param>
        /// <param name="decodedStream">Output stream.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Decode(Stream stream, Stream decodedStream)
        {
            // The working fields persist between calls, so repeated calls continue the same code
            // stream. Once the finished flag is set, the loop does not run at all.
            this.reader.DeployDatabase(stream);
            while (!this.state.UncheckNode)
            {
                this.code = this.reader.ReadBits(this.codeBits);
                // A -1 from the reader stops decoding without setting the finished flag.
                if (this.code == -1)
                {
                    break;
                }
                // When both the input stream and the reader are exhausted, decoding is marked
                // finished.
                if (stream.Length == stream.Position && this.reader.NoMoreData)
                {
                    this.state.UncheckNode = true;
                    return;
                }
                // 257 is the end-of-data code. It ends decoding until UncheckNode clears the flag.
                if (this.code == 257)
                {
                    this.state.UncheckNode = true;
                    return;
                }
                // 256 is the clear code. The width returns to its initial size and new entries
                // start again from 258. Old entries stay in the table and are overwritten as codes
                // are reassigned. The next code is treated as a first code.
                if (this.code == 256)
                {
                    this.codeBits = this.initialCodeBits;
                    this.nextCode = 258;
                    this.previousCode = -1;
                    continue;
                }
                // A code can be at most nextCode, the entry about to be created. Anything above
                // that, or outside the 8192-entry table, stops decoding.
                if (this.code > this.nextCode || this.code >= this.state.FindPlugin.Length)
                {
                    break;
                }
                if (this.previousCode == -1)
                {
                    this.previousCode = this.code;
                }
                else
                {
                    if (this.nextCode >= this.state.FindPlugin.Length)
                    {
                        break;
                    }
                    // The new entry is the previous string plus one byte: it points back to
                    // previousCode, shares that string's first byte and is one byte longer.
                    this.state.FindPlugin[this.nextCode].AddOutline = this.previousCode;
                    this.state.FindPlugin[this.nextCode].DisposeMethod = this.state.FindPlugin[this.previousCode].DisposeMethod;
                    this.state.FindPlugin[this.nextCode].ListPage = (ushort)(this.state.FindPlugin[this.previousCode].ListPage + 1);
                    // If the code is already defined, its first byte becomes the new entry's last
                    // byte. If the code equals nextCode, the string being built starts and ends
                    // with the previous string's first byte, which was just copied in.
                    if (this.code < this.nextCode)
                    {
                        this.state.FindPlugin[this.nextCode].DisconnectFile = this.state.FindPlugin[this.code].DisposeMethod;
                    }
                    else if (this.code == this.nextCode)
                    {
                        this.state.FindPlugin[this.nextCode].DisconnectFile = this.state.FindPlugin[this.nextCode].DisposeMethod;
                    }
                    this.nextCode++;
                    // The width grows when nextCode passes (1 << codeBits) - DeleteNode - 1,
                    // capped at 12 bits. The increment sits inside the condition, so it runs only
                    // when the first test holds. Example with DeleteNode 1 at 9 bits: nextCode
                    // reaches 511, which is above 510, so codes become 10 bits. With DeleteNode 0
                    // the same happens at 512.
                    if (this.nextCode > (1 << this.codeBits) - this.state.DeleteNode - 1 && (this.codeBits += 1) > 12)
                    {
                        this.codeBits = 12;
                    }
                    // previousCode is saved here, before the string walk below reuses this.code as
                    // its cursor.
                    this.previousCode = this.code;
                }
                if (this.code > 255)
                {
                    this.sequenceLength = this.state.FindPlugin[this.code].ListPage;
                    // A string longer than the 4097-byte output buffer stops decoding.
                    if (this.sequenceLength > this.state.DisableDevice.Length)
                    {
                        break;
                    }
                    this.state.NavigateLine = 0;
                    this.state.ExitActivity = this.sequenceLength;
                    // Strings are rebuilt backwards. Each step stores an entry's last byte in the
                    // next slot down and then moves to its prefix. Example: a length-3 entry fills
                    // slots 2, 1 and 0 in that order.
                    var index = this.state.ExitActivity;
                    while (index > 0)
                    {
                        this.state.DisableDevice[--index] = this.state.FindPlugin[this.code].DisconnectFile;
                        this.code = this.state.FindPlugin[this.code].AddOutline;
                        if (this.code < 0)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A literal code is its own byte.
                    this.state.DisableDevice[0] = (byte)this.code;
                    this.state.NavigateLine = 0;
                    this.state.ExitActivity = 1;
                }
                // Writes the assembled bytes in order. The position and length live in the state,
                // not in locals.
                while (this.state.NavigateLine < this.state.ExitActivity)
                {
                    decodedStream.WriteByte(this.state.DisableDevice[this.state.NavigateLine++]);
                }
            }
        }

        /// <summary>
        /// Compress data from input stream and writes it to output stream.
        /// </summary>
        /// <param name="input">Input stream</param>
        /// <param name="output">Output stream.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Encode(Stream input, Stream output)
        {
            // ResolveDisk allocates the hash table and AllocateCondition starts encoding.
            // CopyTreeNode then encodes each chunk, and CleanDockingPane writes the pending prefix
            // and the end code. Empty input produces only the end code.
            var array = new byte[1048576];
            var componentType = new ComponentType(new BuilderEventArgs(output), "");
            componentType.ResolveDisk();
            componentType.AllocateCondition();
            var count = input.Read(array, 0, array.Length);
            while (count > 0)
            {
                componentType.CopyTreeNode(array, 0, count);
                count = input.Read(array, 0, array.Length);
            }
            componentType.CleanDockingPane();
        }

        /// <summary>
        /// Holds the dictionary and the resumable counters shared by SelectTreeNode, BeginDecode
        /// and Decode.
        /// </summary>
        private PartitionEditor state;

        private BitStreamReader reader;

        /// <summary>
        /// The width that BeginDecode and the clear code restore.
        /// </summary>
        private int initialCodeBits;

        private int codeBits;

        /// <summary>
        /// The current code. It is also reused as the cursor while a string is walked backwards.
        /// </summary>
        private int code;

        private int previousCode;

        /// <summary>
        /// The number the next dictionary entry receives.
        /// </summary>
        private int nextCode;

        private int sequenceLength;
    }
}
