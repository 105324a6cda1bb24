/*
 * Compresses and expands bytes with variable-width LZW codes held in the Data array of a
 * LzwDataBuffer. Decoding builds a table of TableEntry links, each string stored as a prefix code
 * plus one suffix byte, and writes each string backwards by walking those links. When the caller's
 * slice runs out partway through a string, pendingCode and pendingOffset let the next Decode call
 * continue from there. Encoding looks up prefix-plus-byte pairs in an open-addressed hash table
 * and packs codes through the shared bitBuffer with WriteCode, flushing the stream when its
 * position passes a limit. Encoding runs PreEncode, then Encode one or more times, then
 * PostEncode; decoding starts with PreDecode, and Reset or Cleanup drop both tables.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// An LZW coder over the buffer of a LzwDataBuffer, with a decoder that can resume between
    /// calls and an encoder that restarts its dictionary when the ratio drops.
    /// </summary>
    internal class LzwCodec
    {
        /// <summary>
        /// When set, ReadCode counts bitsRemaining down and returns a fixed code instead of reading
        /// once fewer bits are left than the current code width.
        /// </summary>
        private bool checkRemainingBits;
        /// <summary>
        /// With codes from 9 to 12 bits wide there are at most 2^12 = 4096 codes, which matches
        /// LargestCode 4095, and 2^9 - 1 = 511 matches InitialMaxCode.
        /// </summary>
        private const short MinCodeLength = 9;
        private const short MaxCodeLength = 12;
        /// <summary>
        /// 256 and 257 sit just past the single-byte values 0 to 255, so 258 is the first value
        /// left for multi-byte strings.
        /// </summary>
        private const short ClearCode = 256;
        private const short EndCode = 257;
        private const short FirstFreeCode = 258;
        private const short LargestCode = 4095;
        private const short InitialMaxCode = 511;
        private const int HashSize = 9001;
        private const int HashShift = 5;
        private const int TableLimit = 5119;
        private const int CheckGap = 10000;
        /// <summary>
        /// Width in bits of the code currently being read or written; the decoder and the encoder
        /// both change it as their dictionaries fill.
        /// </summary>
        private short codeLength;
        private short maxCode;
        private short nextCode;
        /// <summary>
        /// Holds bits not yet consumed by the decoder or not yet written by the encoder; bitCount
        /// says how many of them are live.
        /// </summary>
        private int bitBuffer;
        private int bitCount;
        private int codeMask;
        /// <summary>
        /// Number of bytes of the string in pendingCode already written when a Decode call ran out
        /// of output space; the next call resumes from here.
        /// </summary>
        private int pendingOffset;
        /// <summary>
        /// Total input bits left, set from stream.Count in ResetDecoder and reduced by each read
        /// only when checkRemainingBits is set.
        /// </summary>
        private long bitsRemaining;
        /// <summary>
        /// Gates the InitializeTable call in ResetDecoder; Reset and ResetDecoder both assign it.
        /// </summary>
        private bool tableDirty;
        private int pendingCode;
        private int previousCode;
        /// <summary>
        /// Index of the next table entry the decoder fills; it starts again from its reset value
        /// after each clear code.
        /// </summary>
        private int nextEntry;
        /// <summary>
        /// When nextEntry passes this value the decoder widens codeLength and recomputes the mask
        /// and this threshold.
        /// </summary>
        private int growThreshold;
        /// <summary>
        /// Decoder dictionary indexed by code; a string is read by following Prefix links and
        /// collecting Suffix bytes from last to first.
        /// </summary>
        private TableEntry[] table;
        /// <summary>
        /// The encoder's current match, as the code for the bytes seen so far; a marker value tells
        /// Encode that no string has started yet.
        /// </summary>
        private int prefixCode;
        /// <summary>
        /// Next bytesIn value at which Encode recomputes the compression ratio and compares it with
        /// the stored ratio.
        /// </summary>
        private int checkPoint;
        private int ratio;
        /// <summary>
        /// bytesIn counts input bytes and bitsOut counts code bits written since the last
        /// dictionary restart; together they give the ratio.
        /// </summary>
        private int bytesIn;
        private int bitsOut;
        /// <summary>
        /// Stream position past which Encode flushes before writing another code, leaving room in
        /// Data for the bytes one WriteCode call adds.
        /// </summary>
        private int outputLimit;
        /// <summary>
        /// Encoder dictionary: each slot maps a key built from a prefix code and a byte to the code
        /// assigned to that string.
        /// </summary>
        private HashEntry[] hashTable;
        private LzwDataBuffer stream;
        /// <summary>
        /// Only keeps the stream and reads the remaining-bits setting; the tables are allocated
        /// later, when decoding or encoding is prepared.
        /// </summary>
        internal LzwCodec(LzwDataBuffer stream, string name) 
        {
            this.checkRemainingBits = PaneManagerContextEditor.SaveLine(1855185) != 0;
            this.stream = stream;
        }

        /// <summary>
        /// Drops both tables, so the next PreDecode or PreEncode allocates fresh ones.
        /// </summary>
        internal bool Reset()
        {
            table = null;
            tableDirty = PaneManagerContextEditor.SaveLine(1854149) != 0;
            hashTable = null;
            return PaneManagerContextEditor.SaveLine(1854153) != 0;
        }

        internal bool PreDecode(short setting)
        {
            return ResetDecoder(setting);
        }

        internal bool PreEncode()
        {
            return ResetEncoder();
        }

        /// <summary>
        /// Has to follow the last Encode call: the current match is still in prefixCode and partial
        /// bits are still in bitBuffer until FinishEncoder writes them.
        /// </summary>
        internal bool PostEncode()
        {
            return FinishEncoder();
        }

        internal void Cleanup()
        {
            ReleaseTables();
        }

        /// <summary>
        /// Allocates the decoder table once and fills the root entries from the top index downward.
        /// Each root gets its own index as both Suffix and FirstByte, and every root gets the same
        /// Length and Prefix values. When table is already set, this does nothing but return.
        /// </summary>
        private bool InitializeTable()
        {
            if (table == null)
            {
                table = new TableEntry[PaneManagerContextEditor.SaveLine(1854157)];
                int index = PaneManagerContextEditor.SaveLine(1854161);
                int current;
                do
                {
                    table[index].Suffix = (byte)index;
                    table[index].FirstByte = (byte)index;
                    table[index].Length = (short)PaneManagerContextEditor.SaveLine(1854165);
                    table[index].Prefix = PaneManagerContextEditor.SaveLine(1854169);
                    current = index;
                    index = current - PaneManagerContextEditor.SaveLine(1854173);
                } while ((uint)current > (uint)PaneManagerContextEditor.SaveLine(1854177));
                System.Array.Clear((System.Array)table, PaneManagerContextEditor.SaveLine(1854181), PaneManagerContextEditor.SaveLine(1854185));
            }
            return PaneManagerContextEditor.SaveLine(1854189) != 0;
        }

        /// <summary>
        /// Prepares the decoder for a new input. It reads leading bytes of the data to choose
        /// maxCode and the dirty flag, resets the width, bit buffer and partial-string state, and
        /// clears the table above the roots so that codes from an earlier input cannot be followed.
        /// </summary>
        private bool ResetDecoder(short setting)
        {
            if (table == null)
            {
                InitializeTable();
            }
            // Tests one data byte and, only when that byte is zero, a masked second byte; the
            // outcome picks which maxCode and dirty setting follow.
            if ((byte)(stream.Data[PaneManagerContextEditor.SaveLine(1854193)] != 0 ? PaneManagerContextEditor.SaveLine(1854209) : (uint)(stream.Data[PaneManagerContextEditor.SaveLine(1854197)] & PaneManagerContextEditor.SaveLine(1854201)) > (uint)PaneManagerContextEditor.SaveLine(1854205) ? 1 : 0) != 0)
            {
                if ((tableDirty ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854213))
                {
                    InitializeTable();
                    tableDirty = PaneManagerContextEditor.SaveLine(1854217) != 0;
                }
                maxCode = (short)PaneManagerContextEditor.SaveLine(1854221);
            }
            else
            {
                maxCode = (short)PaneManagerContextEditor.SaveLine(1854225);
                tableDirty = PaneManagerContextEditor.SaveLine(1854229) != 0;
            }
            codeLength = (short)PaneManagerContextEditor.SaveLine(1854233);
            bitCount = PaneManagerContextEditor.SaveLine(1854237);
            bitBuffer = PaneManagerContextEditor.SaveLine(1854241);
            // Resetting this means no partial string from an earlier input is resumed by the next
            // Decode.
            pendingOffset = PaneManagerContextEditor.SaveLine(1854245);
            codeMask = PaneManagerContextEditor.SaveLine(1854249);
            // Count is widened to long before the shift, so the bit total is formed in 64 bits and
            // a large buffer cannot overflow int here.
            bitsRemaining = (long)stream.Count << PaneManagerContextEditor.SaveLine(1854253);
            nextEntry = PaneManagerContextEditor.SaveLine(1854257);
            System.Array.Clear((System.Array)table, nextEntry, PaneManagerContextEditor.SaveLine(1854261));
            previousCode = PaneManagerContextEditor.SaveLine(1854265);
            // The growth threshold sits a fixed distance below the mask, so widening happens
            // before nextEntry reaches the largest code the current width can hold.
            growThreshold = codeMask - PaneManagerContextEditor.SaveLine(1854269);
            return PaneManagerContextEditor.SaveLine(1854273) != 0;
        }

        /// <summary>
        /// DecodeBlock and DecodeBlockAlternate both forward to Decode; they differ only in the
        /// flag and filter name they pass.
        /// </summary>
        private bool DecodeBlock(byte[] output, int offset, int count)
        {
            return Decode(output, offset, count, PaneManagerContextEditor.SaveLine(1854277) != 0, IconConverterContextEditor.NavigateXmlFile(553644));
        }

        private bool DecodeBlockAlternate(byte[] output, int offset, int count)
        {
            return Decode(output, offset, count, PaneManagerContextEditor.SaveLine(1854281) != 0, IconConverterContextEditor.NavigateXmlFile(553663));
        }

        /// <summary>
        /// Fills output[offset..offset+count) from the code stream. It first finishes any string
        /// cut off by the previous call, then reads codes, handles clear and end codes, adds one
        /// table entry per ordinary code, and expands each code into bytes. lsbFirst selects the
        /// bit order for reading and the growth offset, and it also decides whether the chain walks
        /// check for an early end.
        /// </summary>
        private bool Decode(byte[] output, int offset, int count, bool lsbFirst, string filterName)
        {
            int entry, remaining, index, writeIndex;
            // A string was cut off in the previous call, so its remaining bytes come first.
            if ((uint)pendingOffset > (uint)PaneManagerContextEditor.SaveLine(1854285))
            {
                entry = pendingCode;
                // Example: a 10-byte entry with 4 bytes already written leaves remaining = 6.
                remaining = table[entry].Length - pendingOffset;
                // The slice cannot hold the rest of the string, so only part of it is written and
                // the string stays pending.
                if (remaining > count)
                {
                    // Continuing the example, with count = 3 pendingOffset becomes 7, so the call
                    // after this one starts 7 bytes in.
                    pendingOffset += count;
                    int skipping;
                    // Each step to a Prefix drops the last byte of the string, so the walk goes
                    // back until the remaining tail fits in count; the bytes written are taken
                    // from that shorter prefix.
                    do
                    {
                        entry = table[entry].Prefix;
                        skipping = (remaining = remaining - PaneManagerContextEditor.SaveLine(1854289)) <= count ? PaneManagerContextEditor.SaveLine(1854301) : (entry == PaneManagerContextEditor.SaveLine(1854293) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854297) ? 1 : 0;
                    } while ((byte)skipping != 0);
                    if ((byte)(lsbFirst ? PaneManagerContextEditor.SaveLine(1854313) : (entry == PaneManagerContextEditor.SaveLine(1854305) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854309) ? 1 : 0) != 0)
                    {
                        // Bytes are written from the end of the slice backwards, because the chain
                        // yields the last byte first.
                        index = count;
                        int copying;
                        do
                        {
                            index -= PaneManagerContextEditor.SaveLine(1854317);
                            output[offset + index] = table[entry].Suffix;
                            entry = table[entry].Prefix;
                            copying = (count = count - PaneManagerContextEditor.SaveLine(1854321)) == 0 ? PaneManagerContextEditor.SaveLine(1854337) : lsbFirst ? PaneManagerContextEditor.SaveLine(1854333) : (entry == PaneManagerContextEditor.SaveLine(1854325) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854329) ? 1 : 0;
                        } while ((byte)copying != 0);
                    }
                    return PaneManagerContextEditor.SaveLine(1854341) != 0;
                }
                // The rest fits: the tail of the string goes in before the main loop, and offset
                // and count move past it.
                offset += remaining;
                count -= remaining;
                writeIndex = PaneManagerContextEditor.SaveLine(1854345);
                int copyingRest;
                do
                {
                    writeIndex -= PaneManagerContextEditor.SaveLine(1854349);
                    output[offset + writeIndex] = table[entry].Suffix;
                    entry = table[entry].Prefix;
                    copyingRest = (remaining = remaining - PaneManagerContextEditor.SaveLine(1854353)) == 0 ? PaneManagerContextEditor.SaveLine(1854369) : lsbFirst ? PaneManagerContextEditor.SaveLine(1854365) : (entry == PaneManagerContextEditor.SaveLine(1854357) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854361) ? 1 : 0;
                } while ((byte)copyingRest != 0);
                // The pending string is now complete, so the next call does not resume it.
                pendingOffset = PaneManagerContextEditor.SaveLine(1854373);
            }
            short code = (short)PaneManagerContextEditor.SaveLine(1854377);
            // Reads one code per pass until the slice is full or an end code or error stops the
            // call.
            while (count > PaneManagerContextEditor.SaveLine(1854621))
            {
                ReadCode(out code, lsbFirst);
                // This code ends the data; the loop exits and the final checks decide the return
                // value.
                if (code == PaneManagerContextEditor.SaveLine(1854381))
                {
                    break;
                }
                if (code == PaneManagerContextEditor.SaveLine(1854385))
                {
                    // Consecutive clear codes are absorbed here; each one resets nextEntry, clears
                    // the table above the roots, and restores the starting width, mask and
                    // threshold before the next code is read.
                    do
                    {
                        nextEntry = PaneManagerContextEditor.SaveLine(1854389);
                        System.Array.Clear((System.Array)table, nextEntry, PaneManagerContextEditor.SaveLine(1854393));
                        codeLength = (short)PaneManagerContextEditor.SaveLine(1854397);
                        codeMask = PaneManagerContextEditor.SaveLine(1854401);
                        growThreshold = codeMask - (lsbFirst ? PaneManagerContextEditor.SaveLine(1854409) : PaneManagerContextEditor.SaveLine(1854405));
                        ReadCode(out code, lsbFirst);
                    } while (code == PaneManagerContextEditor.SaveLine(1854413));
                    if (code == PaneManagerContextEditor.SaveLine(1854417))
                    {
                        break;
                    }
                    // Right after a reset there is no entry yet to build on, so a code above this
                    // limit cannot be expanded and decoding stops.
                    if (code > PaneManagerContextEditor.SaveLine(1854421))
                    {
                        return PaneManagerContextEditor.SaveLine(1854425) != 0;
                    }
                    // The first code after a reset is written directly as a byte and becomes the
                    // prefix for the next entry.
                    output[offset] = (byte)code;
                    offset += PaneManagerContextEditor.SaveLine(1854429);
                    count -= PaneManagerContextEditor.SaveLine(1854433);
                    previousCode = code;
                }
                else
                {
                    int current = code;
                    // nextEntry has to lie within the table's valid range before a new entry is
                    // written into it.
                    if ((byte)(nextEntry < PaneManagerContextEditor.SaveLine(1854437) ? PaneManagerContextEditor.SaveLine(1854449) : (nextEntry < PaneManagerContextEditor.SaveLine(1854441) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854445) ? 1 : 0) != 0)
                    {
                        return PaneManagerContextEditor.SaveLine(1854453) != 0;
                    }
                    // The new entry is the previous string plus one byte; its prefix link has to
                    // be a valid code as well, or the call returns.
                    table[nextEntry].Prefix = previousCode;
                    if ((byte)(table[nextEntry].Prefix < PaneManagerContextEditor.SaveLine(1854457) ? PaneManagerContextEditor.SaveLine(1854469) : (table[nextEntry].Prefix < PaneManagerContextEditor.SaveLine(1854461) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854465) ? 1 : 0) != 0)
                    {
                        return PaneManagerContextEditor.SaveLine(1854473) != 0;
                    }
                    // Copying FirstByte and adding to Length keeps each entry's first byte and
                    // size available without walking its chain.
                    table[nextEntry].FirstByte = table[table[nextEntry].Prefix].FirstByte;
                    table[nextEntry].Length = (short)(table[table[nextEntry].Prefix].Length + PaneManagerContextEditor.SaveLine(1854477));
                    // A code at or past nextEntry names the entry being built right now; that
                    // string begins with its own prefix's first byte, so the suffix is taken from
                    // the new entry's FirstByte.
                    table[nextEntry].Suffix = current < nextEntry ? table[current].FirstByte : table[nextEntry].FirstByte;
                    int newEntry = nextEntry + PaneManagerContextEditor.SaveLine(1854481);
                    nextEntry = newEntry;
                    // Width grows when the table passes the threshold and is capped at the largest
                    // width, after which the mask and threshold are recomputed for the new width.
                    if (newEntry > growThreshold)
                    {
                        short newLength = (short)(codeLength + PaneManagerContextEditor.SaveLine(1854485));
                        codeLength = newLength;
                        if (newLength > PaneManagerContextEditor.SaveLine(1854489))
                        {
                            codeLength = (short)PaneManagerContextEditor.SaveLine(1854493);
                        }
                        codeMask = MaxCodeFor(codeLength);
                        // The two bit orders keep the threshold at different distances below the
                        // mask, so they widen at different table sizes.
                        growThreshold = codeMask - (lsbFirst ? PaneManagerContextEditor.SaveLine(1854501) : PaneManagerContextEditor.SaveLine(1854497));
                    }
                    previousCode = code;
                    // Codes at or above this bound are expanded through the table; lower codes
                    // take the else branch and are written as one byte.
                    if ((code < PaneManagerContextEditor.SaveLine(1854505) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854509))
                    {
                        int start = offset;
                        // An entry whose Length still has the cleared value was never defined, so
                        // the code cannot be expanded and the call returns.
                        if (table[current].Length == PaneManagerContextEditor.SaveLine(1854513))
                        {
                            return PaneManagerContextEditor.SaveLine(1854517) != 0;
                        }
                        // The lsbFirst path walks chains without checking for an early end; the
                        // other path checks for one on every step.
                        if (lsbFirst)
                        {
                            int position;
                            // The string is longer than the space left. pendingCode keeps the full
                            // code, the walk goes back to the longest prefix whose Length fits in
                            // count, and that prefix's bytes end the slice, so the next call
                            // resumes at pendingOffset.
                            if (table[current].Length > count)
                            {
                                pendingCode = code;
                                do
                                {
                                    current = table[current].Prefix;
                                } while (table[current].Length > count);
                                pendingOffset = count;
                                position = count;
                                int left;
                                do
                                {
                                    position -= PaneManagerContextEditor.SaveLine(1854521);
                                    output[offset + position] = table[current].Suffix;
                                    current = table[current].Prefix;
                                    left = count - PaneManagerContextEditor.SaveLine(1854525);
                                    count = left;
                                } while ((uint)left > (uint)PaneManagerContextEditor.SaveLine(1854529));
                                break;
                            }
                            // The whole string fits: offset moves past it first, then bytes are
                            // written backwards from the new offset down to start.
                            offset += table[current].Length;
                            count -= table[current].Length;
                            int end = offset;
                            int more;
                            do
                            {
                                end -= PaneManagerContextEditor.SaveLine(1854533);
                                output[end] = table[current].Suffix;
                                current = table[current].Prefix;
                                more = current == PaneManagerContextEditor.SaveLine(1854537) ? PaneManagerContextEditor.SaveLine(1854541) : end > start ? 1 : 0;
                            } while ((byte)more != 0);
                        }
                        else
                        {
                            int position;
                            if (table[current].Length > count)
                            {
                                // Same partial-string handling as above, but if the walk hits the
                                // chain-end value early, nothing is written and the string stays
                                // pending.
                                pendingCode = code;
                                int walking;
                                do
                                {
                                    current = table[current].Prefix;
                                    walking = current == PaneManagerContextEditor.SaveLine(1854545) ? PaneManagerContextEditor.SaveLine(1854549) : table[current].Length > count ? 1 : 0;
                                } while ((byte)walking != 0);
                                if ((current == PaneManagerContextEditor.SaveLine(1854553) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854557))
                                {
                                    pendingOffset = count;
                                    position = count;
                                    int copying;
                                    do
                                    {
                                        position -= PaneManagerContextEditor.SaveLine(1854561);
                                        output[offset + position] = table[current].Suffix;
                                        current = table[current].Prefix;
                                        copying = (count = count - PaneManagerContextEditor.SaveLine(1854565)) == 0 ? PaneManagerContextEditor.SaveLine(1854577) : (current == PaneManagerContextEditor.SaveLine(1854569) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854573) ? 1 : 0;
                                    } while ((byte)copying != 0);
                                    // If the chain ends before all of the counted bytes were
                                    // written, the link structure is inconsistent, and
                                    // OnInvalidCode is called.
                                    if ((current == PaneManagerContextEditor.SaveLine(1854581) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854585)) OnInvalidCode();
                                }
                                break;
                            }
                            // Length is saved before the walk changes current, because offset and
                            // count need to move by the full string length afterwards.
                            int length = table[current].Length;
                            int back = length;
                            int more;
                            do
                            {
                                back -= PaneManagerContextEditor.SaveLine(1854589);
                                int value = table[current].Suffix;
                                current = table[current].Prefix;
                                output[offset + back] = (byte)value;
                                more = current == PaneManagerContextEditor.SaveLine(1854593) ? PaneManagerContextEditor.SaveLine(1854601) : back > PaneManagerContextEditor.SaveLine(1854597) ? 1 : 0;
                            } while ((byte)more != 0);
                            // Reaching the chain-end value before all Length bytes are written
                            // means the entry's links are broken, so OnInvalidCode is called and
                            // the loop stops.
                            if ((current == PaneManagerContextEditor.SaveLine(1854605) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854609))
                            {
                                OnInvalidCode();
                                break;
                            }
                            offset += length;
                            count -= length;
                        }
                    }
                    else
                    {
                        output[offset] = (byte)code;
                        offset += PaneManagerContextEditor.SaveLine(1854613);
                        count -= PaneManagerContextEditor.SaveLine(1854617);
                    }
                }
            }
            // With output space still left, the return value depends on whether the loop stopped
            // on the end code or for another reason.
            if (count > PaneManagerContextEditor.SaveLine(1854625))
            {
                if (code == PaneManagerContextEditor.SaveLine(1854629))
                {
                    return PaneManagerContextEditor.SaveLine(1854633) != 0;
                }
                else return PaneManagerContextEditor.SaveLine(1854637) != 0;
            }
            else return PaneManagerContextEditor.SaveLine(1854641) != 0;
        }

        /// <summary>
        /// Allocates the encoder hash table; ResetEncoder calls this when no table exists yet.
        /// </summary>
        internal bool SetupEncode()
        {
            hashTable = new HashEntry[PaneManagerContextEditor.SaveLine(1854645)];
            return PaneManagerContextEditor.SaveLine(1854649) != 0;
        }

        /// <summary>
        /// Resets the encoder's width, counters and hash table. prefixCode is set to a marker so
        /// the first Encode call starts a new stream.
        /// </summary>
        private bool ResetEncoder()
        {
            // Restores the starting width, limits, bit buffer and ratio counters before a new
            // encode.
            if (hashTable == null) SetupEncode();
            codeLength = (short)PaneManagerContextEditor.SaveLine(1854653);
            maxCode = (short)PaneManagerContextEditor.SaveLine(1854657);
            nextCode = (short)PaneManagerContextEditor.SaveLine(1854661);
            bitCount = PaneManagerContextEditor.SaveLine(1854665);
            bitBuffer = PaneManagerContextEditor.SaveLine(1854669);
            checkPoint = PaneManagerContextEditor.SaveLine(1854673);
            ratio = PaneManagerContextEditor.SaveLine(1854677);
            bytesIn = PaneManagerContextEditor.SaveLine(1854681);
            bitsOut = PaneManagerContextEditor.SaveLine(1854685);
            // The limit is the buffer size less two margins, so that codes written after the last
            // flush check stay inside Data.
            outputLimit = stream.Size - PaneManagerContextEditor.SaveLine(1854689) - PaneManagerContextEditor.SaveLine(1854693);
            ClearHashTable();
            prefixCode = PaneManagerContextEditor.SaveLine(1854697);
            return PaneManagerContextEditor.SaveLine(1854701) != 0;
        }

        /// <summary>
        /// Ends an encode: it writes the pending match and the final code, pads the last partial
        /// byte, and sets stream.Count to the bytes produced.
        /// </summary>
        private bool FinishEncoder()
        {
            // Output already in the buffer is flushed first, so the closing codes start from a
            // reset position.
            if (stream.Position > PaneManagerContextEditor.SaveLine(1854705))
            {
                stream.Count = stream.Position;
                stream.Flush();
                stream.Position = PaneManagerContextEditor.SaveLine(1854709);
            }
            // A match still held in prefixCode has not been written yet, so it goes out before the
            // end code.
            if ((prefixCode == PaneManagerContextEditor.SaveLine(1854713) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854717))
            {
                WriteCode(prefixCode);
                prefixCode = PaneManagerContextEditor.SaveLine(1854721);
                // The decoder adds an entry after this code, so the end code follows the width it
                // will then expect.
                nextCode = (short)(nextCode + PaneManagerContextEditor.SaveLine(1854861));
                // These are the same value, code and width that Encode uses when its dictionary is
                // full, so the closing codes follow the same restart the decoder expects.
                if (nextCode == PaneManagerContextEditor.SaveLine(1854865))
                {
                    WriteCode(PaneManagerContextEditor.SaveLine(1854885));
                    codeLength = (short)PaneManagerContextEditor.SaveLine(1854889);
                }
                else if (nextCode > maxCode)
                {
                    codeLength = (short)(codeLength + PaneManagerContextEditor.SaveLine(1854897));
                }
            }
            // Writes the closing code at whatever width is current after the steps above.
            WriteCode(PaneManagerContextEditor.SaveLine(1854725));
            // Leftover bits are shifted up toward the high end of one last byte, with zero bits
            // below them as padding.
            if (bitCount > PaneManagerContextEditor.SaveLine(1854729))
            {
                stream.Data[stream.Position] = (byte)(bitBuffer << (PaneManagerContextEditor.SaveLine(1854733) - bitCount & PaneManagerContextEditor.SaveLine(1854737)));
                stream.Position += PaneManagerContextEditor.SaveLine(1854741);
            }
            stream.Count = stream.Position;
            return PaneManagerContextEditor.SaveLine(1854745) != 0;
        }

        /// <summary>
        /// Feeds count bytes from input into the dictionary. A run of bytes that already has a code
        /// only extends prefixCode; the first byte that breaks a match writes prefixCode, gives the
        /// new string the next free code, and starts a new match with that byte.
        /// </summary>
        internal bool Encode(byte[] input, int offset, int count)
        {
            // At the start of a stream, an opening code is written and the first input byte
            // becomes the current match without a lookup.
            if ((byte)(prefixCode != PaneManagerContextEditor.SaveLine(1854749) ? PaneManagerContextEditor.SaveLine(1854757) : count > PaneManagerContextEditor.SaveLine(1854753) ? 1 : 0) != 0)
            {
                WriteCode(PaneManagerContextEditor.SaveLine(1854761));
                prefixCode = input[offset];
                offset += PaneManagerContextEditor.SaveLine(1854765);
                count -= PaneManagerContextEditor.SaveLine(1854769);
                bytesIn += PaneManagerContextEditor.SaveLine(1854773);
            }
            while (count > PaneManagerContextEditor.SaveLine(1854957))
            {
                int symbol = input[offset];
                offset += PaneManagerContextEditor.SaveLine(1854777);
                count -= PaneManagerContextEditor.SaveLine(1854781);
                bytesIn += PaneManagerContextEditor.SaveLine(1854785);
                // key identifies the pair exactly, while slot is a hashed index built from the
                // same two values; only the key decides a match.
                int key = (symbol << PaneManagerContextEditor.SaveLine(1854789)) + prefixCode;
                int slot = symbol << PaneManagerContextEditor.SaveLine(1854793) ^ prefixCode;
                // Folds a slot that falls outside the table's range back into it.
                if ((slot < PaneManagerContextEditor.SaveLine(1854797) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854801)) slot -= PaneManagerContextEditor.SaveLine(1854805);
                // Direct hit: the pair already has a code, so the match grows without writing
                // anything.
                if (hashTable[slot].Key == key)
                {
                    prefixCode = hashTable[slot].Code;
                }
                else
                {
                    bool found = PaneManagerContextEditor.SaveLine(1854809) != 0;
                    if ((hashTable[slot].Key < PaneManagerContextEditor.SaveLine(1854813) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854817))
                    {
                        // Secondary probing steps back by a distance derived from the first slot
                        // and wraps below zero, until the key matches or the key test ends the
                        // chain.
                        int step = PaneManagerContextEditor.SaveLine(1854821) - slot;
                        if (slot == PaneManagerContextEditor.SaveLine(1854825)) step = PaneManagerContextEditor.SaveLine(1854829);
                        do
                        {
                            slot -= step;
                            if (slot < PaneManagerContextEditor.SaveLine(1854833)) slot += PaneManagerContextEditor.SaveLine(1854837);
                            if (hashTable[slot].Key == key)
                            {
                                prefixCode = hashTable[slot].Code;
                                found = PaneManagerContextEditor.SaveLine(1854841) != 0;
                                break;
                            }
                        } while ((hashTable[slot].Key < PaneManagerContextEditor.SaveLine(1854845) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854849));
                    }
                    // No code exists for the pair: the slot where probing stopped receives the new
                    // code and key.
                    if ((found ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854853))
                    {
                        // The flush happens before WriteCode, because one call can add bytes past
                        // the current position.
                        if (stream.Position > outputLimit)
                        {
                            stream.Count = stream.Position;
                            stream.Flush();
                            stream.Position = PaneManagerContextEditor.SaveLine(1854857);
                        }
                        WriteCode(prefixCode);
                        prefixCode = symbol;
                        hashTable[slot].Code = nextCode;
                        nextCode = (short)(nextCode + PaneManagerContextEditor.SaveLine(1854861));
                        hashTable[slot].Key = key;
                        // The dictionary is full: the hash table and ratio counters are reset and
                        // a restart code is written before the width drops back to its start
                        // value.
                        if (nextCode == PaneManagerContextEditor.SaveLine(1854865))
                        {
                            ClearHashTable();
                            ratio = PaneManagerContextEditor.SaveLine(1854869);
                            bytesIn = PaneManagerContextEditor.SaveLine(1854873);
                            bitsOut = PaneManagerContextEditor.SaveLine(1854877);
                            nextCode = (short)PaneManagerContextEditor.SaveLine(1854881);
                            WriteCode(PaneManagerContextEditor.SaveLine(1854885));
                            codeLength = (short)PaneManagerContextEditor.SaveLine(1854889);
                            maxCode = (short)PaneManagerContextEditor.SaveLine(1854893);
                        }
                        else
                        {
                            // nextCode has passed the largest value the current width can hold, so
                            // the width grows and maxCode is recomputed.
                            if (nextCode > maxCode)
                            {
                                codeLength = (short)(codeLength + PaneManagerContextEditor.SaveLine(1854897));
                                maxCode = (short)MaxCodeFor(codeLength);
                            }
                            else if ((bytesIn < checkPoint ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854901))
                            {
                                checkPoint = bytesIn + PaneManagerContextEditor.SaveLine(1854905);
                                int newRatio;
                                // Larger byte counts are divided by a shifted bitsOut instead of
                                // shifting bytesIn left, and a zero divisor is replaced by a fixed
                                // ratio.
                                if (bytesIn > PaneManagerContextEditor.SaveLine(1854909))
                                {
                                    newRatio = bitsOut >> PaneManagerContextEditor.SaveLine(1854913);
                                    newRatio = newRatio == 0 ? PaneManagerContextEditor.SaveLine(1854917) : bytesIn / newRatio;
                                }
                                else newRatio = (bytesIn << PaneManagerContextEditor.SaveLine(1854921)) / bitsOut;
                                // Depending on how the new ratio compares with the stored one, the
                                // dictionary is restarted exactly as on a full table, or the new
                                // ratio is kept for the next check.
                                if ((newRatio > ratio ? 1 : 0) == PaneManagerContextEditor.SaveLine(1854925))
                                {
                                    ClearHashTable();
                                    ratio = PaneManagerContextEditor.SaveLine(1854929);
                                    bytesIn = PaneManagerContextEditor.SaveLine(1854933);
                                    bitsOut = PaneManagerContextEditor.SaveLine(1854937);
                                    nextCode = (short)PaneManagerContextEditor.SaveLine(1854941);
                                    WriteCode(PaneManagerContextEditor.SaveLine(1854945));
                                    codeLength = (short)PaneManagerContextEditor.SaveLine(1854949);
                                    maxCode = (short)PaneManagerContextEditor.SaveLine(1854953);
                                }
                                else ratio = newRatio;
                            }
                        }
                    }
                }
            }
            return PaneManagerContextEditor.SaveLine(1854961) != 0;
        }

        private void ReleaseTables()
        {
            table = null;
            hashTable = null;
        }

        /// <summary>
        /// Shifts a base value by the masked width and subtracts an offset; the decoder uses the
        /// result as its read mask.
        /// </summary>
        private static int MaxCodeFor(int length)
        {
            return (PaneManagerContextEditor.SaveLine(1854965) << (length & PaneManagerContextEditor.SaveLine(1854969))) - PaneManagerContextEditor.SaveLine(1854973);
        }

        /// <summary>
        /// Appends one code of codeLength bits below the bits already held, writes one byte taken
        /// from the top of the live bits, and writes a second byte if enough bits are still left.
        /// bitsOut grows by the width for the ratio check in Encode.
        /// </summary>
        private void WriteCode(int code)
        {
            bitBuffer = bitBuffer << (codeLength & PaneManagerContextEditor.SaveLine(1854977)) | code;
            bitCount += codeLength;
            stream.Data[stream.Position] = (byte)(bitBuffer >> (bitCount - PaneManagerContextEditor.SaveLine(1854981) & PaneManagerContextEditor.SaveLine(1854985)));
            stream.Position += PaneManagerContextEditor.SaveLine(1854989);
            bitCount -= PaneManagerContextEditor.SaveLine(1854993);
            if ((bitCount < PaneManagerContextEditor.SaveLine(1854997) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1855001))
            {
                stream.Data[stream.Position] = (byte)(bitBuffer >> (bitCount - PaneManagerContextEditor.SaveLine(1855005) & PaneManagerContextEditor.SaveLine(1855009)));
                stream.Position += PaneManagerContextEditor.SaveLine(1855013);
                bitCount -= PaneManagerContextEditor.SaveLine(1855017);
            }
            bitsOut += codeLength;
        }

        /// <summary>
        /// Fills every Key slot from the top of the table downward, eight slots per pass, and then
        /// a second loop handles the slots left over at the end.
        /// </summary>
        private void ClearHashTable()
        {
            int slot = PaneManagerContextEditor.SaveLine(1855021);
            int remaining = PaneManagerContextEditor.SaveLine(1855025);
            do
            {
                remaining -= PaneManagerContextEditor.SaveLine(1855029);
                hashTable[slot - PaneManagerContextEditor.SaveLine(1855033)].Key = PaneManagerContextEditor.SaveLine(1855037);
                hashTable[slot - PaneManagerContextEditor.SaveLine(1855041)].Key = PaneManagerContextEditor.SaveLine(1855045);
                hashTable[slot - PaneManagerContextEditor.SaveLine(1855049)].Key = PaneManagerContextEditor.SaveLine(1855053);
                hashTable[slot - PaneManagerContextEditor.SaveLine(1855057)].Key = PaneManagerContextEditor.SaveLine(1855061);
                hashTable[slot - PaneManagerContextEditor.SaveLine(1855065)].Key = PaneManagerContextEditor.SaveLine(1855069);
                hashTable[slot - PaneManagerContextEditor.SaveLine(1855073)].Key = PaneManagerContextEditor.SaveLine(1855077);
                hashTable[slot - PaneManagerContextEditor.SaveLine(1855081)].Key = PaneManagerContextEditor.SaveLine(1855085);
                hashTable[slot].Key = PaneManagerContextEditor.SaveLine(1855089);
                slot -= PaneManagerContextEditor.SaveLine(1855093);
            } while ((remaining < PaneManagerContextEditor.SaveLine(1855097) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1855101));
            remaining += PaneManagerContextEditor.SaveLine(1855105);
            for (; remaining > PaneManagerContextEditor.SaveLine(1855121); remaining -= PaneManagerContextEditor.SaveLine(1855113), slot -= PaneManagerContextEditor.SaveLine(1855117)) hashTable[slot].Key = PaneManagerContextEditor.SaveLine(1855109);
        }

        /// <summary>
        /// Reads the next code in the requested bit order. With checkRemainingBits set, a fixed
        /// code is returned once the input holds fewer bits than one code, and data past the input
        /// is never read.
        /// </summary>
        private void ReadCode(out short code, bool lsbFirst)
        {
            if (this.checkRemainingBits)
            {
                if (bitsRemaining < codeLength)
                {
                    code = (short)PaneManagerContextEditor.SaveLine(1855125);
                }
                else
                {
                    if(lsbFirst) ReadCodeLsb(out code); else ReadCodeMsb(out code);
                    bitsRemaining -= codeLength;
                }
            }
            else
            {
                if(lsbFirst) ReadCodeLsb(out code); else ReadCodeMsb(out code);
            }
        }

        /// <summary>
        /// Most-significant-first read: each new byte is shifted in below the held bits, and a
        /// second byte is read if the first still leaves fewer than codeLength bits. The code is
        /// the top codeLength live bits, masked by codeMask.
        /// </summary>
        private void ReadCodeMsb(out short code)
        {
            bitBuffer = bitBuffer << PaneManagerContextEditor.SaveLine(1855129) | stream.Data[stream.Position];
            stream.Position += PaneManagerContextEditor.SaveLine(1855133);
            bitCount += PaneManagerContextEditor.SaveLine(1855137);
            if (bitCount < codeLength)
            {
                bitBuffer = bitBuffer << PaneManagerContextEditor.SaveLine(1855141) | stream.Data[stream.Position];
                stream.Position += PaneManagerContextEditor.SaveLine(1855145);
                bitCount += PaneManagerContextEditor.SaveLine(1855149);
            }
            code = (short)(bitBuffer >> (bitCount - codeLength & PaneManagerContextEditor.SaveLine(1855153)) & codeMask);
            bitCount -= codeLength;
        }

        /// <summary>
        /// Least-significant-first read: each new byte is placed above the held bits, and the code
        /// is the low bits masked by codeMask. The buffer is then shifted right by the width, so
        /// the next code starts at bit zero.
        /// </summary>
        private void ReadCodeLsb(out short code)
        {
            bitBuffer |= stream.Data[stream.Position] << (bitCount & PaneManagerContextEditor.SaveLine(1855157));
            stream.Position += PaneManagerContextEditor.SaveLine(1855161);
            bitCount += PaneManagerContextEditor.SaveLine(1855165);
            if (bitCount < codeLength)
            {
                bitBuffer |= stream.Data[stream.Position] << (bitCount & PaneManagerContextEditor.SaveLine(1855169));
                stream.Position += PaneManagerContextEditor.SaveLine(1855173);
                bitCount += PaneManagerContextEditor.SaveLine(1855177);
            }
            code = (short)(bitBuffer & codeMask);
            bitBuffer = bitBuffer >> (codeLength & PaneManagerContextEditor.SaveLine(1855181));
            bitCount -= codeLength;
        }

        /// <summary>
        /// One decoder string: Prefix links to the string without its last byte, Suffix is that
        /// last byte, Length is the full size, and FirstByte is the first byte, copied forward so a
        /// new entry can get it without walking the chain.
        /// </summary>
        private struct TableEntry
        {
            internal int Prefix;
            internal short Length;
            internal byte Suffix;
            internal byte FirstByte;
        }

        /// <summary>
        /// One encoder hash slot: Key combines a prefix code and a byte, and Code is the code
        /// assigned to that string.
        /// </summary>
        private struct HashEntry
        {
            internal int Key;
            internal short Code;
        }

        private void OnInvalidCode()
        {
        }
    }
}
