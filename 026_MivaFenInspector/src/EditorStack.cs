/*
 * Decodes LZW codes through a string table and a bit reader, and can also pass a raw stream
 * through an LZW encoder. DisposeMethod builds the shared NodeHelper state (string table,
 * early-change offset, saved starting registers) and picks the bit reader. EditSymbol copies the
 * saved values into the working registers, and AttachNetwork then reads codes of the current
 * width, grows the table and writes each code's string out. The registers persist between calls,
 * while the finished flag in NodeHelper blocks decoding until it is written again.
 */
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Implements entropy based stream encoder. 
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public partial class EditorStack
    {
        NodeHelper encoderStruct;
        ContextStack buffer;
        /// <summary>
        /// Initial code width. The clear code also restores it, so changing it through
        /// RemoveProcess affects both fresh starts and clears.
        /// </summary>
        int itemCount = 0;

        /// <summary>
        /// Working registers: lowFinal is the width passed to the bit reader, highFinal the code
        /// just read, capacityFinal the previous code (-1 right after a clear), and digitFinal the
        /// next free table slot.
        /// </summary>
        int lowFinal = 0, highFinal = 0, capacityFinal = 0, digitFinal = 0;
        int lastCount = 0;

        /// <summary>
        /// Instantiates new instance of EditorStack.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public EditorStack(AddinHelper stream)
            : this(stream, PaneManagerContextEditor.SaveLine(1855405) != 0)
        { }

        internal EditorStack(AddinHelper stream, bool serialize)
        {
            // Set before DisposeMethod, which copies itemCount into the saved width that
            // EditSymbol later restores.
            this.itemCount = PaneManagerContextEditor.SaveLine(1855409);
            this.DisposeMethod(stream, serialize);
        }

        internal int RemoveProcess
        {
            get { return this.itemCount; }
            // Also writes the saved width, so the next EditSymbol starts with the new value;
            // lowFinal itself is unchanged until then.
            set
            {
                this.itemCount = value;
                this.encoderStruct.AttachNetwork = this.itemCount;
            }
        }

        internal void DisposeMethod(AddinHelper stream, bool serialize)
        {
            // The NodeHelper is created once and reused, so a repeated call reinitialises its
            // table and flags in place.
            if (this.encoderStruct == null) this.encoderStruct = new NodeHelper();
            this.encoderStruct.ExitAssistant = PaneManagerContextEditor.SaveLine(1855189) != 0;

            // The early-change offset comes from the parameter stream when one is given, else from
            // a fixed value; AttachNetwork uses it in the width-growth test.
            this.encoderStruct.EditSymbol = (null != stream) ? stream.AttachConnection(IconConverterContextEditor.NavigateXmlFile(500596), PaneManagerContextEditor.SaveLine(1855197)) : PaneManagerContextEditor.SaveLine(1855193);
            // Entries in this range become one-byte strings of their own index. AttachNetwork
            // reads FirstByte of such entries when a new entry extends a literal code.
            for (int i = PaneManagerContextEditor.SaveLine(1855201); i < PaneManagerContextEditor.SaveLine(1855217); i += PaneManagerContextEditor.SaveLine(1855213))
            {
                this.encoderStruct.StringTable[i].LastByte = (byte)i;
                this.encoderStruct.StringTable[i].FirstByte = (byte)i;
                this.encoderStruct.StringTable[i].Length = (ushort)PaneManagerContextEditor.SaveLine(1855205);
                this.encoderStruct.StringTable[i].Prefix = PaneManagerContextEditor.SaveLine(1855209);
            }
            for (int i = PaneManagerContextEditor.SaveLine(1855221); i < this.encoderStruct.StringTable.Length; i += PaneManagerContextEditor.SaveLine(1855241))
            {
                this.encoderStruct.StringTable[i].LastByte = (byte)PaneManagerContextEditor.SaveLine(1855225);
                this.encoderStruct.StringTable[i].FirstByte = (byte)PaneManagerContextEditor.SaveLine(1855229);
                this.encoderStruct.StringTable[i].Length = (ushort)PaneManagerContextEditor.SaveLine(1855233);
                this.encoderStruct.StringTable[i].Prefix = PaneManagerContextEditor.SaveLine(1855237);
            }

            this.encoderStruct.AttachNetwork = this.itemCount;
            this.encoderStruct.ReduceDialog = PaneManagerContextEditor.SaveLine(1855245);
            this.encoderStruct.CopyLine = PaneManagerContextEditor.SaveLine(1855249);
            this.encoderStruct.JoinEmulator = PaneManagerContextEditor.SaveLine(1855253);

            if (serialize) this.buffer = new AddinEditor();
            else this.buffer = new ContextStack();
        }

        internal void ExitAssistant()
        {
            this.encoderStruct.ExitAssistant = PaneManagerContextEditor.SaveLine(1855257) != 0;
        }

        /// <summary>
        /// Decodes LZW codes from stream into output. It stops at the end code or the end of the
        /// data (and then marks the model finished), or at a code the table cannot take. The
        /// registers stay as they are, so a later call carries on with the same table.
        /// </summary>
        internal void AttachNetwork(Stream stream, Stream output)
        {
            this.buffer.ReplaceComponent(stream);
            LzwTableEntry[] table = this.encoderStruct.StringTable;
            byte[] queue = this.encoderStruct.HidePartition;

            // If the flag is still set from an earlier end code, nothing is written until
            // DisposeMethod or ExitAssistant writes it again; EditSymbol does not touch it.
            while (!this.encoderStruct.ExitAssistant)
            {
                this.highFinal = this.buffer.AttachDrive(this.lowFinal);

                // A -1 from the reader leaves the loop without setting the finished flag, unlike
                // the end-of-stream case below.
                if (this.highFinal == -1)
                {
                    break;
                }

                if ((stream.Length == stream.Position && this.buffer.EditConfig) || this.highFinal == 257)
                {
                    this.encoderStruct.ExitAssistant = true;
                    return;
                }

                if (this.highFinal == 256)
                {
                    // Clear code: the table starts again after the 258 fixed entries.
                    this.lowFinal = this.itemCount;
                    // capacityFinal -1 tells the next code that there is no previous string to
                    // extend.
                    this.digitFinal = 258;
                    this.capacityFinal = -1;
                    continue;
                }

                if (this.capacityFinal == -1)
                {
                    // Right after a clear, the code must already be in the table, so a code at or
                    // above digitFinal (258 after a clear) ends decoding.
                    if (this.highFinal >= this.digitFinal)
                    {
                        break;
                    }
                }
                else
                {
                    // A full table, or a code beyond the next free slot, cannot be decoded. code
                    // == digitFinal is the allowed case of the entry about to be made.
                    if (this.digitFinal >= table.Length || this.highFinal > this.digitFinal)
                    {
                        break;
                    }

                    // The new entry is the previous string plus the first byte of the current
                    // one (of the previous one when the code is the entry being made).
                    table[this.digitFinal].Prefix = this.capacityFinal;
                    // Example: previous code 65 and current code 258 (the entry being made) give
                    // entry 258 with Prefix 65, and both FirstByte and LastByte equal to entry
                    // 65's FirstByte.
                    table[this.digitFinal].FirstByte = table[this.capacityFinal].FirstByte;
                    table[this.digitFinal].Length = (ushort)(table[this.capacityFinal].Length + 1);
                    table[this.digitFinal].LastByte = this.highFinal < this.digitFinal ? table[this.highFinal].FirstByte : table[this.digitFinal].FirstByte;
                    this.digitFinal++;

                    // After each new entry, the width grows once digitFinal exceeds (1 << width) -
                    // offset - 1, up to 12 bits. Example: at width 9 with offset 1 the bound is
                    // 510, so the width becomes 10 when digitFinal reaches 511.
                    if (this.digitFinal > (1 << this.lowFinal) - this.encoderStruct.EditSymbol - 1 && this.lowFinal < 12)
                    {
                        this.lowFinal++;
                    }
                }

                this.capacityFinal = this.highFinal;

                // The string is collected backwards from its last byte along the prefix links.
                this.lastCount = this.highFinal > 255 ? table[this.highFinal].Length : 1;
                int index = this.lastCount;
                int code = this.highFinal;
                // Example: code 300 of length 3 fills queue[2], queue[1] and queue[0]. The loop
                // stops when a literal code turns code into -1 or when index reaches 0.
                do
                {
                    queue[--index] = code > 255 ? table[code].LastByte : (byte)code;
                    code = code > 255 ? table[code].Prefix : -1;
                }
                while (code >= 0 && index > 0);

                this.encoderStruct.DetachStore = 0;
                this.encoderStruct.PublishReference = this.lastCount;
                while (this.encoderStruct.DetachStore < this.encoderStruct.PublishReference)
                {
                    output.WriteByte(queue[this.encoderStruct.DetachStore++]);
                }
            }
        }

        /// <summary>
        /// Resets internal state of range coder. 
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void EditSymbol()
        {
            // The saved width and the starting values stored by DisposeMethod become the working
            // registers.
            this.lowFinal = this.encoderStruct.AttachNetwork;
            this.highFinal = (int)this.encoderStruct.ReduceDialog;
            this.capacityFinal = (int)this.encoderStruct.JoinEmulator;
            this.digitFinal = (int)this.encoderStruct.CopyLine;
            this.lastCount = PaneManagerContextEditor.SaveLine(1855261);
        }

        internal DirectoryContext AttachNetwork(Stream stream)
        {
            // Resets first, so this call decodes from the saved starting registers instead of
            // continuing an earlier decode.
            this.EditSymbol();

            DirectoryContext copy = new DirectoryContext();
            this.AttachNetwork(stream, copy);

            copy.Position = PaneManagerContextEditor.SaveLine(1855265);

            return copy;
        }

        /// <summary>
        /// Copies entire raw stream.
        /// </summary>
        /// <param name="stream">The input raw stream.</param>
        /// <param name="output">The output data stream.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ReduceDialog(Stream stream, Stream output)
        {
            byte[] buffer = new byte[PaneManagerContextEditor.SaveLine(1855385)];
            LzwDataBuffer writer = new LzwDataBuffer(output);
            LzwCodec bitwriter = new LzwCodec(writer, "");

            // The setup and header steps run once before any chunk is encoded, and PostEncode runs
            // once after the last chunk.
            bool reset = bitwriter.SetupEncode();

            bool header = bitwriter.PreEncode();

            int readCount = stream.Read(buffer, PaneManagerContextEditor.SaveLine(1855389), buffer.Length); // read raw stream first.
            while (readCount > PaneManagerContextEditor.SaveLine(1855401))
            {
                bool tmp = bitwriter.Encode(buffer, PaneManagerContextEditor.SaveLine(1855393), readCount);
                
                // read next.
                readCount = stream.Read(buffer, PaneManagerContextEditor.SaveLine(1855397), buffer.Length);
            }

            bool restore = bitwriter.PostEncode();
        }
    }
}
