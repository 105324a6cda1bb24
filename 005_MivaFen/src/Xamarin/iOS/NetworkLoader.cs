/*
 * Implements LZW coding with 9- to 12-bit codes, 256 as the clear code and 257 as the end code,
 * over a PathManager buffer shared with the caller. Decoding starts with EditActivity, which sizes
 * the code table and counts the input bits, then fills caller arrays through ExtractDockingPane in
 * either bit order. Encoding starts with DeleteEmulator and feeds bytes through IncreaseProcess,
 * which finds prefix strings in an open-addressed hash table and packs codes most-significant bit
 * first. It ends with JoinProject. Both directions share the accumulator and width fields, so
 * interleaving them on one instance would mix their state.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Compress class
    /// </summary>
    internal class NetworkLoader
    {
        const short BITS = 9;

        const short MAXBITS = 12;

        const short CODE_CLEAR = 256;

        const short CODE_EOI = 257;

        const short FIRSTFREE = 258;

        /// <summary>
        /// The encoder resets its dictionary when the next free code reaches 4094, one below this
        /// 12-bit maximum.
        /// </summary>
        const short MAXMAXCODE = 4095;

        /// <summary>
        /// Largest 9-bit code, 2^9 - 1; also the mask used to extract codes until the width grows.
        /// </summary>
        const short MAXCODE9 = 511;

        /// <summary>
        /// Slot count of the encoder hash table; SplitCommand marks all 9001 keys empty.
        /// </summary>
        const int HSIZE = 9001;

        const int RESETREMAINDER = 5;

        /// <summary>
        /// Decoder table size, above the 4096 codes that 12 bits can address.
        /// </summary>
        const int DECODERSIZE = 5119;

        /// <summary>
        /// Number of input bytes the encoder consumes between compression-ratio checks.
        /// </summary>
        const int DECODERSTACKRESERVE = 10000;

        /// <summary>
        /// Current code width in bits, between BITS and MAXBITS; used by both encoder and decoder.
        /// </summary>
        private short currentBits;

        /// <summary>
        /// Encoder threshold: once the next free code exceeds it, the width grows by one bit.
        /// </summary>
        private short maxCode;

        private short firstfree;

        /// <summary>
        /// Bit buffer for codes not yet fully written when encoding, or input bits not yet consumed
        /// when decoding; accumulatorBits counts how many of its bits are pending.
        /// </summary>
        private int currentAccumulator;

        private int accumulatorBits;

        /// <summary>
        /// Decoder mask for the current width, 2^currentBits - 1.
        /// </summary>
        private int currentMaxValue;

        /// <summary>
        /// Bytes of the stackedCode string already written when a decode call ran out of room;
        /// nonzero means the next call finishes that string first.
        /// </summary>
        private int restartCount;

        /// <summary>
        /// Input bits not yet read, used to produce an end code when the data runs out.
        /// </summary>
        private long bitsLeft;

        private bool compatMode;

        private int stackedCode;

        /// <summary>
        /// Previous decoded code, the prefix of the next table entry; -1 after setup.
        /// </summary>
        private int oldCode;

        /// <summary>
        /// Next decoder table slot to fill, starting at FIRSTFREE.
        /// </summary>
        private int freeEntry;

        /// <summary>
        /// The decoder widens codes once freeEntry exceeds this value.
        /// </summary>
        private int maxCodeLimit;

        private DeviceSerializer[] codeTable;

        /// <summary>
        /// The encoder's current string as a code, or -1 before any byte has been taken.
        /// </summary>
        private int prefixCode;

        /// <summary>
        /// Input count at which the encoder next checks its compression ratio.
        /// </summary>
        private int checkpoint;

        /// <summary>
        /// Last saved compression ratio, scaled by 256.
        /// </summary>
        private int ratio;

        /// <summary>
        /// Input bytes since the last dictionary reset.
        /// </summary>
        private int inCount;

        /// <summary>
        /// Bits emitted since the last dictionary reset.
        /// </summary>
        private int outCount;

        /// <summary>
        /// Buffer write position above which IncreaseProcess flushes before emitting more codes.
        /// </summary>
        private int outputLimit;

        private AssemblyStream[] htable;

        /// <summary>
        /// Shared buffer: the decoder reads input at _length, the encoder writes output at _length.
        /// </summary>
        private PathManager inputHolder;

        private bool checkBitsLeft = true;

        internal NetworkLoader(PathManager inputHolder, string propagateInput)
        {
            this.inputHolder = inputHolder;
        }

        /// <summary>
        /// Drops both tables and compat mode; the next setup call rebuilds them.
        /// </summary>
        internal bool ProcessNetwork()
        {
            codeTable = null;
            compatMode = false;
            htable = null;
            return true;
        }

        internal bool EditActivity(short maxcode)
        {
            return BatchBuildImage(maxcode);
        }

        internal bool DeleteEmulator()
        {
            return DisconnectSolution();
        }

        internal bool JoinProject()
        {
            return Deploy();
        }

        internal void SelectVector()
        {
            FreeToolbar();
        }

        /// <summary>
        /// Builds the decoder table once: entries 0 to 255 each hold the one-byte string of that
        /// value, with Next -1 ending the chain. The two control slots are zeroed so their Length
        /// is 0. An existing table is left untouched.
        /// </summary>
        private bool GenerateAspect()
        {
            if (codeTable == null)
            {
                codeTable = new DeviceSerializer[DECODERSIZE];
                int code = 255;
                int i;
                // i keeps the code just filled, so the loop stops after entry 0.
                do
                {
                    codeTable[code].Value = (byte)code;
                    codeTable[code].FirstChar = (byte)code;
                    codeTable[code].Length = 1;
                    codeTable[code].Next = -1;
                    i = code;
                    code = i - 1;
                } while (i != 0);
                // Clear the clear and end-of-information entries.
                Array.Clear(codeTable, 256, 2);
            }
            return true;
        }

        /// <summary>
        /// Prepares decoding of the bytes in inputHolder. It makes sure the table exists and picks
        /// the compat setting from the first two input bytes. It then resets width and accumulator,
        /// counts the input bits and empties every dynamic entry.
        /// </summary>
        private bool BatchBuildImage(short maxcode)
        {
            if (codeTable == null)
            {
                bool a = GenerateAspect();
            }

            // A zero first byte whose second byte has its low bit set selects compat mode with
            // maxCode 511; any other start gives 510.
            if (inputHolder._instance[0] == 0)
            {
                if ((inputHolder._instance[1] & 1) != 0)
                {
                    if (!compatMode)
                    {
                        bool a = GenerateAspect();
                        compatMode = true;
                    }
                    maxCode = MAXCODE9;
                }
                else
                {
                    maxCode = MAXCODE9 - 1;
                    compatMode = false;
                }
            }
            else
            {
                maxCode = MAXCODE9 - 1;
                compatMode = false;
            }

            currentBits = BITS; /* Number of bits per code. */

            accumulatorBits = 0;
            currentAccumulator = 0;
            restartCount = 0;
            currentMaxValue = MAXCODE9;
            // Cast to long before shifting so large counts do not overflow int; e.g. 100 bytes
            // give 800 bits.
            bitsLeft = (long)inputHolder._count << 3; /* Total number of bits of code. */
            freeEntry = FIRSTFREE; /* First free code. */
            Array.Clear(codeTable, freeEntry, DECODERSIZE - FIRSTFREE); /* Clear out the code table. */

            // With oldCode at -1, a first code other than CLEAR or the end code fails the prefix
            // check in ExtractDockingPane, so data must begin with a clear code.
            oldCode = -1;
            // maxCodeLimit starts at 510, so the first widening happens when freeEntry reaches
            // 511.
            maxCodeLimit = currentMaxValue - 1;
            return true;
        }

        /// <summary>
        /// Decodes into a caller array, with codes packed most-significant bit first.
        /// </summary>
        private bool ConnectStub(byte[] destinationArray, int offset, int length)
        {
            return ExtractDockingPane(destinationArray, offset, length, false, SelectionResolver.NavigateProcess(507075));
        }

        /// <summary>
        /// Same, with codes packed least-significant bit first and, after each clear, a widening
        /// limit one code later.
        /// </summary>
        private bool CheckToolbar(byte[] destinationArray, int offset, int length)
        {
            return ExtractDockingPane(destinationArray, offset, length, true, SelectionResolver.NavigateProcess(507094));
        }

        /// <summary>
        /// Fills destinationArray[offset .. offset + length) and returns true when the range is
        /// full or an end code arrives, false on an invalid code or early stop. Table strings are
        /// chains from last byte to first, so each string is written backward from its end. A
        /// string that does not fit is remembered in stackedCode and restartCount, and the next
        /// call resumes inside it.
        /// </summary>
        private bool ExtractDockingPane(byte[] destinationArray, int offset, int length, bool readBits, string exceptionMessage)
        {
            short c;
            // Resume the string cut short by the previous call.
            if (restartCount != 0)
            {
                int code = stackedCode;
                // Example: a 10-byte string with 4 bytes written gives remaining 6; with length 3
                // the walk steps back 3 links to the byte at position 6, writes positions 6, 5, 4
                // into slots 2, 1, 0, and restartCount becomes 7.
                int remaining = codeTable[code].Length - restartCount;
                if (remaining > length)
                {     /* Stack can suffice. */
                    restartCount += length;

                    do
                    {     /* Move to the needed stack entry. */
                        code = codeTable[code].Next;
                        remaining--;
                    } while (remaining > length && code != -1);

                    if (readBits || code != -1)
                    {
                        /* Copy the rest of the stack. */
                        do
                        {
                            length--;
                            destinationArray[offset + length] = codeTable[code].Value;
                            code = codeTable[code].Next;
                        } while (length != 0 && (readBits || code != -1));
                    }

                    return true;
                }

                /* Supply rest of stack and continue decoding. */
                offset += remaining;
                length -= remaining;
                // offset now points past the tail, so negative indexes write the remaining bytes
                // backward just before it.
                int index = 0;
                do
                {
                    index--;
                    destinationArray[offset + index] = codeTable[code].Value;
                    code = codeTable[code].Next;
                    remaining--;
                } while (remaining != 0 && (readBits || code != -1));

                restartCount = 0;
            }

            // One code per pass until the range is full, an end code arrives or a string overflows
            // the range.
            c = 0;
            while (length > 0)
            {
                SortCondition(out c, readBits);

                if (c == CODE_EOI)
                {
                    break;
                }

                // CLEAR empties the dynamic entries and returns to 9 bits; repeated clears are
                // absorbed, and the code after them is written as a plain byte since no prefix
                // exists yet.
                if (c == CODE_CLEAR)
                {
                    do
                    {
                        freeEntry = FIRSTFREE;
                        Array.Clear(codeTable, freeEntry, DECODERSIZE - FIRSTFREE);
                        currentBits = BITS;
                        currentMaxValue = MAXCODE9;

                        // LSB-first mode gets limit 511 and MSB-first 510, so MSB-first widens one
                        // code earlier.
                        maxCodeLimit = currentMaxValue - (readBits ? 0 : 1);
                        SortCondition(out c, readBits);
                    } while (c == CODE_CLEAR);

                    if (c == CODE_EOI)
                    {
                        break;
                    }

                    // After a clear only 0..255 may follow; 257 was handled above.
                    if (c > CODE_CLEAR)
                    {   /* Invalid code. */
                        return false;
                    }

                    destinationArray[offset] = (byte)c;
                    offset++;
                    length--;
                    oldCode = c;

                    continue;
                }

                int i = c;

                // Guards the write index here and the prefix index below; an oldCode of -1 ends
                // decoding at the second check.
                if (freeEntry < 0 || freeEntry >= DECODERSIZE)
                {
                    return false;
                }
                codeTable[freeEntry].Next = oldCode;

                if (codeTable[freeEntry].Next < 0 || codeTable[freeEntry].Next >= DECODERSIZE)
                {
                    return false;
                }

                // The new entry is oldCode's string plus one byte: it inherits the prefix's first
                // byte and is one longer.
                codeTable[freeEntry].FirstChar = codeTable[codeTable[freeEntry].Next].FirstChar;

                codeTable[freeEntry].Length = (short)(codeTable[codeTable[freeEntry].Next].Length + 1);

                // If c is already defined, the added byte is the first byte of c's string. If c is
                // the entry being built, its string starts with the prefix, so the prefix's first
                // byte is used; e.g. prefix "ab" with c == freeEntry gives "aba".
                codeTable[freeEntry].Value = (i < freeEntry ? codeTable[i].FirstChar : codeTable[freeEntry].FirstChar);

                freeEntry++;
                // Example in MSB-first mode: with limit 510, freeEntry reaching 511 moves to 10
                // bits, mask 1023 and limit 1022; the width stops at 12.
                if (freeEntry > maxCodeLimit)
                {
                    /* Time to increase the number of bits. */
                    currentBits = (short)(currentBits + 1);
                    if (currentBits > MAXBITS)
                    {  /* Clamp it. */
                        currentBits = MAXBITS;
                    }

                    currentMaxValue = FindLine(currentBits); /* Move to next limit. */
                    maxCodeLimit = currentMaxValue - (readBits ? 0 : 1);
                }
                oldCode = c;
                // Codes from 258 up name multi-byte strings; a zero Length means the entry was
                // never filled.
                if (c >= CODE_CLEAR)
                {
                    int stackTop = offset;

                    if (codeTable[i].Length == 0)
                    {
                        return false;
                    }
                    if (readBits)
                    {
                        // The string is longer than the room left: walk back to the entry whose
                        // Length equals the room, write that part, and save the code so the next
                        // call writes the rest.
                        if (codeTable[i].Length > length)
                        {
                            stackedCode = c;
                            do
                            {
                                i = codeTable[i].Next;
                            } while (codeTable[i].Length > length);
                            restartCount = length;
                            do
                            {
                                length--;
                                destinationArray[offset + length] = codeTable[i].Value;
                                i = codeTable[i].Next;
                            } while (length != 0);
                            break;
                        }

                        // The whole string fits: advance offset by its length and fill backward
                        // down to the old offset.
                        offset += codeTable[i].Length;
                        length -= codeTable[i].Length;
                        int position = offset;
                        do
                        {
                            position--;
                            destinationArray[position] = codeTable[i].Value;
                            i = codeTable[i].Next;
                        } while (i != -1 && position > stackTop);
                    }
                    else
                    {
                        // Same split as above, but a chain that ends early stops decoding.
                        if (codeTable[i].Length > length)
                        {
                            stackedCode = c;
                            do
                            {
                                i = codeTable[i].Next;
                            } while (i != -1 && codeTable[i].Length > length);
                            if (i == -1)
                            {
                                break;
                            }

                            restartCount = length;
                            do
                            {
                                length--;
                                destinationArray[offset + length] = codeTable[i].Value;
                                i = codeTable[i].Next;
                            } while (length != 0 && i != -1);
                            if (i == -1)
                            {
                                break;
                            }
                            UncheckGroup();
                            break;
                        }

                        /* Move it all in one fell swoop! */
                        int count = codeTable[i].Length;
                        // Writes the string's Length bytes backward from offset + count - 1; if
                        // the chain still has links after that, decoding stops without advancing
                        // offset.
                        int position = count;
                        do
                        {
                            position--;
                            int bufVal = codeTable[i].Value;
                            i = codeTable[i].Next;
                            destinationArray[offset + position] = (byte)bufVal;
                        } while (i != -1 && position > 0);

                        if (i != -1)
                        {
                            UncheckGroup();
                            break;
                        }

                        offset += count;
                        length -= count;
                    }
                }
                else
                {
                    destinationArray[offset] = (byte)c;
                    offset++;
                    length--;
                }
            }

            // Room left without an end code means decoding stopped early, which is reported as
            // failure.
            if (length > 0)
            {
                if (c == CODE_EOI)
                {
                    return true; // End of Input and/or End of Image
                }

                return false; // Invalid Input
            }

            return true;
        }

        /// <summary>
        /// Allocates a fresh encoder hash table; its keys are 0 until SplitCommand marks them
        /// empty.
        /// </summary>
        internal bool DeployEmulator()
        {
            htable = new AssemblyStream[HSIZE];
            return true;
        }

        /// <summary>
        /// Prepares encoding: creates the hash table if needed and resets width, counters and
        /// accumulator. It marks every slot empty and clears the prefix, so the first
        /// IncreaseProcess call starts with a CLEAR code.
        /// </summary>
        private bool DisconnectSolution()
        {
            if (htable == null)
            {
                bool a = DeployEmulator();
            }

            currentBits = BITS;
            maxCode = MAXCODE9;
            firstfree = FIRSTFREE;
            accumulatorBits = 0;
            currentAccumulator = 0;
            checkpoint = DECODERSTACKRESERVE;
            ratio = 0;
            inCount = 0;
            outCount = 0;
            // For the 65536-byte buffer this is 65531; flushing once the position passes it leaves
            // room for up to two codes, at most four bytes, written before the next check.
            outputLimit = inputHolder._capacity - 1 - 4;
            SplitCommand();
            prefixCode = -1;

            return true;
        }

        /// <summary>
        /// Ends encoding: flushes buffered bytes, emits the pending prefix and an end code, and
        /// pads the last partial byte. The final bytes stay in the buffer with _count set, so a
        /// later DeleteAddin call writes them.
        /// </summary>
        private bool Deploy()
        {
            if (inputHolder._length > 0)
            {
                inputHolder._count = inputHolder._length;
                inputHolder.DeleteAddin();
                inputHolder._length = 0;
            }
            if (prefixCode != -1)
            {   /* We have a hanging prefix. */

                JoinQueue(prefixCode);
                prefixCode = -1;
            }
            JoinQueue(CODE_EOI);

            if (accumulatorBits > 0)
            {
                // Left-aligns the leftover bits in one byte; e.g. 3 pending bits 101 become
                // 10100000.
                inputHolder._instance[inputHolder._length] = (byte)(currentAccumulator << (8 - accumulatorBits));
                inputHolder._length++;
            }
            inputHolder._count = inputHolder._length;

            return true;
        }

        /// <summary>
        /// Encodes length bytes from destinationArray. Each byte extends the prefix if the pair
        /// prefix+byte is in the hash table. Otherwise the prefix code is emitted, the pair gets
        /// the next free code, and the byte becomes the new prefix. The last prefix stays pending
        /// until Deploy.
        /// </summary>
        internal bool IncreaseProcess(byte[] destinationArray, int offset, int length)
        {
            int c;
            int newMarkerSegmentSize;
            int step;
            if (prefixCode == -1 && length > 0)
            {
                JoinQueue(CODE_CLEAR);
                prefixCode = destinationArray[offset];
                offset++;
                length--;
                inCount++;
            }

            while (length > 0)
            {
                c = destinationArray[offset];
                offset++;
                length--;
                inCount++;
                // The key (c << 12) + prefix is unique per pair because prefixes stay below 4096;
                // e.g. byte 65 after prefix 300 gives 266540.
                newMarkerSegmentSize = (c << MAXBITS) + prefixCode;
                // Primary slot (c << 5) ^ prefix; e.g. 65 and 300 give 2080 ^ 300 = 2316.
                step = c << 5 ^ prefixCode;

                if (step >= HSIZE)
                {
                    step -= HSIZE;
                }

                if (htable[step].Key == newMarkerSegmentSize)
                {
                    prefixCode = htable[step].Code;
                    continue;
                }

                bool found = false;
                // On a collision, probe backward by HSIZE - step (1 when step is 0), wrapping
                // around, until the key or an empty slot (-1) turns up; the empty slot is where a
                // new pair goes.
                if (htable[step].Key >= 0)
                {
                    int difference = HSIZE - step;
                    if (step == 0)
                    {
                        difference = 1;
                    }
                    do
                    {
                        step -= difference;
                        if (step < 0)
                        {
                            step += HSIZE;
                        }
                        if (htable[step].Key == newMarkerSegmentSize)
                        {
                            prefixCode = htable[step].Code;
                            found = true;
                            break;
                        }
                    } while (htable[step].Key >= 0);
                }
                if (found)
                {
                    continue;
                }

                // Flush before emitting; see outputLimit for the headroom.
                if (inputHolder._length > outputLimit)
                {
                    inputHolder._count = inputHolder._length;
                    bool b = inputHolder.DeleteAddin();
                    inputHolder._length = 0;
                }

                JoinQueue(prefixCode);
                prefixCode = c;
                htable[step].Code = firstfree;
                firstfree++;
                htable[step].Key = newMarkerSegmentSize;
                // The dictionary is full at 4094; CLEAR is emitted at the current width before the
                // width returns to 9, so the decoder reads it at the width it is still using.
                if (firstfree == MAXMAXCODE - 1)
                {
                    SplitCommand();
                    ratio = 0;
                    inCount = 0;
                    outCount = 0;

                    firstfree = FIRSTFREE;
                    JoinQueue(CODE_CLEAR);

                    currentBits = BITS;
                    maxCode = MAXCODE9;
                }
                else if (firstfree > maxCode)
                {   /* Time to increase the number of bits. */
                    currentBits = (short)(currentBits + 1);
                    maxCode = (short)FindLine(currentBits); /* Move to next limit. */
                }
                else if (inCount >= checkpoint)
                {
                    // Every DECODERSTACKRESERVE input bytes, compression = input bytes * 256 /
                    // output bits; e.g. 10000 bytes in 40000 bits gives 64. A ratio no better than
                    // the last saved one resets the dictionary.
                    checkpoint = inCount + DECODERSTACKRESERVE;

                    int compression;
                    // Above 8388607, shifting inCount left by 8 would overflow, so the divisor is
                    // scaled down instead; a zero divisor gives Int32.MaxValue.
                    if (inCount > (Int32.MaxValue >> 8))
                    {
                        compression = outCount >> 8;
                        compression = compression == 0 ? Int32.MaxValue : inCount / compression;
                    }
                    else
                    {
                        compression = (inCount << 8) / outCount;
                    }

                    if (compression <= ratio)
                    {   /* Reset the dictionary. */
                        SplitCommand();

                        ratio = 0;
                        inCount = 0;
                        outCount = 0;
                        firstfree = FIRSTFREE;

                        JoinQueue(CODE_CLEAR);

                        currentBits = BITS;
                        maxCode = MAXCODE9;
                    }
                    else
                    {   /* Save the ratio. */
                        ratio = compression;
                    }
                }
            }

            return true;
        }

        #region private members

        private void FreeToolbar()
        {
            codeTable = null;
            htable = null;
        }

        /// <summary>
        /// Mask for an n-bit code, 2^n - 1; e.g. 10 gives 1023.
        /// </summary>
        private static int FindLine(int fcode)
        {
            return (1 << fcode) - 1;
        }

        /// <summary>
        /// Appends a code most-significant bit first: the code goes below the pending bits and
        /// whole bytes are taken from the top. With at most 7 pending bits and 12-bit codes, one or
        /// two bytes come out per code; e.g. 256 at 9 bits with nothing pending writes 0x80 and
        /// keeps 1 bit. Bits shifted past the top of the int are never read again.
        /// </summary>
        private void JoinQueue(int code)
        {
            currentAccumulator = (currentAccumulator << currentBits) | code;
            accumulatorBits += currentBits;
            inputHolder._instance[inputHolder._length] = (byte)(currentAccumulator >> (accumulatorBits - 8));
            inputHolder._length++;
            accumulatorBits -= 8;

            if (accumulatorBits >= 8)
            {
                inputHolder._instance[inputHolder._length] = (byte)(currentAccumulator >> (accumulatorBits - 8));
                inputHolder._length++;
                accumulatorBits -= 8;
            }
            outCount += currentBits;
        }

        /// <summary>
        /// Marks all 9001 keys -1, eight per pass from the top: 1125 passes cover 9000 slots and
        /// the tail loop clears slot 0.
        /// </summary>
        private void SplitCommand()
        {
            int i = HSIZE - 1;
            int j = HSIZE - 8;
            do
            {
                j -= 8;
                htable[i - 7].Key = -1;
                htable[i - 6].Key = -1;
                htable[i - 5].Key = -1;
                htable[i - 4].Key = -1;
                htable[i - 3].Key = -1;
                htable[i - 2].Key = -1;
                htable[i - 1].Key = -1;
                htable[i].Key = -1;
                i -= 8;
            } while (j >= 0);
            j += 8;
            while (j > 0)
            {
                htable[i].Key = -1;
                j--;
                i--;
            }
        }

        /// <summary>
        /// Reads the next code in the chosen bit order; with checkBitsLeft set it returns the end
        /// code once fewer than currentBits input bits remain, so decoding ends at the data's end
        /// even without an end code.
        /// </summary>
        private void SortCondition(out short c, bool readBits)
        {
            if (checkBitsLeft)
            {
                if (bitsLeft < currentBits)
                {
                    c = CODE_EOI;
                    return;
                }
                if (readBits)
                {
                    ExtractDirectory(out c);
                }
                else
                {
                    OpenNetwork(out c);
                }
                bitsLeft -= currentBits;
            }
            else if (readBits)
            {
                ExtractDirectory(out c);
            }
            else
            {
                OpenNetwork(out c);
            }
        }

        /// <summary>
        /// MSB-first read: appends one or two input bytes below the pending bits until a full code
        /// is present, then takes the top currentBits; e.g. bytes 0x80 0x00 at 9 bits give 256 and
        /// leave 7 bits.
        /// </summary>
        private void OpenNetwork(out short c)
        {
            currentAccumulator = (currentAccumulator << 8) | inputHolder._instance[inputHolder._length];
            inputHolder._length++;
            accumulatorBits += 8;
            if (accumulatorBits < currentBits)
            {
                currentAccumulator = (currentAccumulator << 8) | inputHolder._instance[inputHolder._length];
                inputHolder._length++;
                accumulatorBits += 8;
            }
            c = (short)((currentAccumulator >> (accumulatorBits - currentBits)) & currentMaxValue);
            accumulatorBits -= currentBits;
        }

        /// <summary>
        /// LSB-first read: new bytes go above the pending bits, and the code is the low
        /// currentBits, which are then shifted out; e.g. bytes 0x00 0x01 at 9 bits give 256.
        /// </summary>
        private void ExtractDirectory(out short c)
        {
            currentAccumulator |= (inputHolder._instance[inputHolder._length] << accumulatorBits);
            inputHolder._length++;
            accumulatorBits += 8;
            if (accumulatorBits < currentBits)
            {
                currentAccumulator |= (inputHolder._instance[inputHolder._length] << accumulatorBits);
                inputHolder._length++;
                accumulatorBits += 8;
            }
            c = (short)(currentAccumulator & currentMaxValue);
            currentAccumulator = currentAccumulator >> currentBits;
            accumulatorBits -= currentBits;
        }

        private void UncheckGroup()
        {
            // do nothing
        }

        #endregion

        /// <summary>
        /// Decoder entry: Next links to the prefix entry (-1 for single bytes), Length is the
        /// string length, Value its last byte and FirstChar its first.
        /// </summary>
        private struct DeviceSerializer
        {
            internal int Next;

            internal short Length;

            internal byte Value;

            internal byte FirstChar;
        }

        /// <summary>
        /// Encoder slot: Key is (byte &lt;&lt; 12) + prefix, or -1 when empty; Code is the code
        /// assigned to that pair.
        /// </summary>
        private struct AssemblyStream
        {
            internal int Key;
            internal short Code;
        }
    }
}
