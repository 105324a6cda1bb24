/*
 * Drives a resumable state machine over a wrapped deflate stream. It reads a method byte and a
 * flags byte, an optional four-byte dictionary identifier, hands the body to an OptionsConverter,
 * and then reads and compares a four-byte big-endian checksum. Input comes from the shared
 * DiskConverter buffer; each state that consumes a byte updates the buffer's read index, remaining
 * count and running total. DeleteFile must run first to attach the buffer and create the
 * OptionsConverter. AllocateComponent is then called repeatedly, returning when input runs out and
 * resuming from mode on the next call. PublishFunction answers a dictionary request, and OpenStore
 * resynchronises after an error.
 */
using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Deflate decompression engine.
    /// </summary>
    internal sealed class ToolbarFactory
    {
        /// <summary>
        /// Header flag indicating that a preset dictionary follows.
        /// </summary>
        private const int PresetDictionaryFlag = 32;

        /// <summary>
        /// Deflate compression method identifier.
        /// </summary>
        private const int DeflatedMethod = 8;

        /// <summary>
        /// Decompressor states.
        /// </summary>
        private enum InflateMode
        {
            /// <summary>
            /// Reading compression method byte.
            /// </summary>
            ReadMethod = 0,

            /// <summary>
            /// Reading header flags byte.
            /// </summary>
            ReadFlags = 1,

            /// <summary>
            /// Reading byte 1 of dictionary identifier.
            /// </summary>
            ReadDictionaryId4 = 2,

            /// <summary>
            /// Reading byte 2 of dictionary identifier.
            /// </summary>
            ReadDictionaryId3 = 3,

            /// <summary>
            /// Reading byte 3 of dictionary identifier.
            /// </summary>
            ReadDictionaryId2 = 4,

            /// <summary>
            /// Reading byte 4 of dictionary identifier.
            /// </summary>
            ReadDictionaryId1 = 5,

            /// <summary>
            /// Waiting for preset dictionary.
            /// </summary>
            AwaitDictionary = 6,

            /// <summary>
            /// Decompressing blocks.
            /// </summary>
            Blocks = 7,

            /// <summary>
            /// Reading byte 1 of checksum.
            /// </summary>
            ReadChecksum4 = 8,

            /// <summary>
            /// Reading byte 2 of checksum.
            /// </summary>
            ReadChecksum3 = 9,

            /// <summary>
            /// Reading byte 3 of checksum.
            /// </summary>
            ReadChecksum2 = 10,

            /// <summary>
            /// Reading byte 4 of checksum.
            /// </summary>
            ReadChecksum1 = 11,

            /// <summary>
            /// Done.
            /// </summary>
            Done = 12,

            /// <summary>
            /// Invalid data encountered.
            /// </summary>
            Bad = 13
        };

        /// <summary>
        /// Current decompressor state.
        /// </summary>
        private InflateMode mode;

        /// <summary>
        /// Data buffer.
        /// </summary>
        internal DiskConverter dataCount;

        /// <summary>
        /// Compression method byte.
        /// </summary>
        internal int managerDisposed;

        /// <summary>
        /// Computed checksum.
        /// </summary>
        internal uint currentGenerator;

        /// <summary>
        /// Checksum or dictionary identifier read from the stream.
        /// </summary>
        internal uint rootKeywords;

        /// <summary>
        /// Sync marker progress.
        /// </summary>
        internal int uriInstance;

        /// <summary>
        /// Window size bits.
        /// </summary>
        internal int parentFilter;

        /// <summary>
        /// Huffman decoder.
        /// </summary>
        internal OptionsConverter propStoreHandle;

        // ReSharper disable once FieldCanBeMadeReadOnly.Local
        /// <summary>
        /// Should data be checksummed.
        /// </summary>
        private bool checksumEnabled = true;

        /// <summary>
        /// Initializes new <see cref="ToolbarFactory"/> object.
        /// </summary>
        public ToolbarFactory()
        {
        }

        /// <summary>
        /// Initializes new <see cref="ToolbarFactory"/> object.
        /// </summary>
        /// <param name="verifyChecksum">Boolean value indicating whether data should be checksummed.</param>
        public ToolbarFactory(bool verifyChecksum)
        {
            // The parameterless constructor leaves checksumEnabled at its initializer value, true.
            // Passing false makes UnregisterProcess start directly in Blocks, skipping both the
            // header and the trailer.
            checksumEnabled = verifyChecksum;
        }

        /// <summary>
        /// Sync marker bytes.
        /// </summary>
        private static readonly byte[] syncMarker = new byte[] { 0x00, 0x00, 0xff, 0xff };

        #region Properties

        /// <summary>
        /// Boolean value indicating whether data should be checksummed.
        /// </summary>
        internal bool QuoteBuilder
        {
            get
            {
                return checksumEnabled;
            }

            // Changing this after DeleteFile affects where UnregisterProcess starts and whether
            // the trailer is read. The OptionsConverter, however, keeps the this-or-null it
            // received when it was constructed.
            set
            {
                checksumEnabled = value;
            }
        }
        #endregion

        /// <summary>
        /// Sets decompressor to initial state.
        /// </summary>
        /// <returns>Returns 0 on success, -1 on error.</returns>
        internal int UnregisterProcess()
        {
            // Zeroes the consumed and produced byte totals and clears the message. OpenStore saves
            // both totals before calling this method and restores them afterwards.
            dataCount.dataCount = dataCount.uriInstance = 0;
            dataCount.lineLength = null;
            //initialization state
            mode = QuoteBuilder ? InflateMode.ReadMethod : InflateMode.Blocks;
            // propStoreHandle is dereferenced unconditionally, so it must already exist;
            // DeleteFile creates it just before calling here.
            uint checksum = propStoreHandle.TestDialog();

            return 0;
        }

        /// <summary>
        /// Releases all component resources held by decompressor.
        /// </summary>
        /// <returns>Returns 0 on success, -1 on error.</returns>
        internal int ExtractIcon()
        {
            // Hands the OptionsConverter back through IncreaseEditor before dropping the
            // reference; a second call finds null and only returns 0.
            if (propStoreHandle != null)
            {
                //return huffman decompressor
                propStoreHandle.IncreaseEditor();
            }

            //release huffman decompressor
            propStoreHandle = null;

            return 0;
        }

        /// <summary>
        /// Initializes decompressor with specified parameter values.
        /// </summary>
        /// <param name="buffer">Data util buffer.</param>
        /// <param name="windowBits">Window size bits count.</param>
        /// <returns>Returns 0 on success, -1 on error.</returns>
        internal int DeleteFile(DiskConverter buffer, int windowBits)
        {
                //set data util buffer
                dataCount = buffer;

                //reset exception message
                dataCount.lineLength = null;

                //release huffman decompressor
                propStoreHandle = null;

                //check window size bits count
                if (windowBits < 8 || windowBits > 15)
                {
                    // Releases before throwing, so a rejected window size leaves no
                    // OptionsConverter attached. The message is fetched by numeric key and
                    // formatted with windowBits.
                    int released = ExtractIcon();

                    //throw exception
                    throw new CommandInfo(string.Format(StubEventArgs.RebuildConfig(505805), windowBits));
                }

                //set window size bits count
                parentFilter = windowBits;

                //initialize huffman decompressor
                propStoreHandle = new OptionsConverter(buffer, QuoteBuilder ? this : null, 1 << windowBits);

                //reset decompressor
                int reset = UnregisterProcess();

            // For example, windowBits 15 gives a 32768-byte window, and a stream header may then
            // request at most 15 bits.
            return 0;
        }

        /// <summary>
        /// Runs deflate decompression procedure.
        /// </summary>
        /// <param name="flush">Data buffer.</param>
        /// <returns>Returns compression step completion code.</returns>
        internal int AllocateComponent(PackageDictionary flush)
        {
            // ok is the progress code. result starts at -5, so running out of input before any
            // byte is consumed in this call reports -5, while running out after at least one byte
            // reports 0.
            int ok = 0;
            int result = -5;
            // Each case either consumes a byte and advances mode with continue, or returns. The
            // loop ends only through a return or the default throw.
            while (true)
            {
                switch (mode)
                {
                    // Done and Bad are sticky: further calls return 1 or -3 without touching the
                    // buffer until UnregisterProcess or OpenStore changes mode.
                    case InflateMode.Done:
                        return 1;

                    case InflateMode.Bad:
                        return -3;

                    // Every byte-reading state follows the same steps. It returns if handlerToken
                    // is 0; otherwise it decrements handlerToken, adds one to the consumed total,
                    // and reads at optionsHandle while advancing it.
                    case InflateMode.ReadMethod:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement data buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                            //read method byte
                            managerDisposed = dataCount.activeCancel[dataCount.optionsHandle++];

                        //validate compression method
                        if ((managerDisposed & 0x0F) != 8)
                        {
                            //format resource
                            mode = InflateMode.Bad;
                            // The low nibble must equal 8, the value of DeflatedMethod; for
                            // example, 0x78 gives 8 and passes.
                            dataCount.lineLength = string.Format(StubEventArgs.RebuildConfig(505854), managerDisposed);

                            // Setting uriInstance to 5 on this and the other header errors makes a
                            // later OpenStore return -3 at once, because its scan loop only runs
                            // while the count is below 4.
                            uriInstance = 5;

                            //continue to next loop
                            continue;
                        }

                        //validate window size
                        if ((managerDisposed >> 4) + 8 > parentFilter)
                        {
                            //format resource
                            mode = InflateMode.Bad;
                            // The high nibble plus 8 is the window size the stream requests, and
                            // it must not exceed parentFilter. For example, 0x78 requests 7 + 8 =
                            // 15 bits, which fails if DeleteFile was given fewer than 15.
                            dataCount.lineLength = StubEventArgs.RebuildConfig(505955);

                            uriInstance = 5;

                            //continue to next loop
                            continue;
                        }

                        //wait for flags byte
                        mode = InflateMode.ReadFlags;

                        //continue to next loop
                        continue;

                    case InflateMode.ReadFlags:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement data buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                // The index is advanced before the byte is checked, keeping
                                // optionsHandle in step with handlerToken even when validation
                                // fails below.
                                byte[] flagBuffer = dataCount.activeCancel;
                                int flagIndex = dataCount.optionsHandle;
                                dataCount.optionsHandle = flagIndex + 1;
                             //read flags byte
                            int flags = flagBuffer[flagIndex] & 0xff;

                        //validate header check bits
                        if (((managerDisposed << 8) + flags) % 31 != 0)
                        {
                            //set exception message
                            mode = InflateMode.Bad;
                            // The method and flags bytes, read as one big-endian 16-bit number,
                            // must be a multiple of 31. For example, 0x78 0x9C gives 30876 = 31 *
                            // 996, and since flag bit 0x20 is clear there, the machine goes
                            // straight to Blocks.
                            dataCount.lineLength = StubEventArgs.RebuildConfig(505994);

                            uriInstance = 5;

                            //continue to next loop
                            continue;
                        }

                        //wait for dictionary identifier or block data
                        mode = (flags & PresetDictionaryFlag) == 0 ? InflateMode.Blocks : InflateMode.ReadDictionaryId4;

                        //continue to next loop
                        continue;

                    case InflateMode.ReadDictionaryId4:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement data buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                // The identifier is built big-endian with one byte per resumable
                                // state, so input may run out between any two bytes. For example,
                                // bytes 12 34 56 78 hex give 0x12345678.
                                byte[] dictBuffer4 = dataCount.activeCancel;
                                int dictIndex4 = dataCount.optionsHandle;
                                dataCount.optionsHandle = dictIndex4 + 1;
                            //read byte 1 of dictionary identifier
                            rootKeywords = (uint)(dictBuffer4[dictIndex4] << 24) & 0xff000000;
                        //wait for byte 2 of dictionary identifier
                        mode = InflateMode.ReadDictionaryId3;

                        continue;

                    case InflateMode.ReadDictionaryId3:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement data buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                byte[] dictBuffer3 = dataCount.activeCancel;
                                int dictIndex3 = dataCount.optionsHandle;
                                dataCount.optionsHandle = dictIndex3 + 1;
                            //read byte 2 of dictionary identifier
                            rootKeywords += (uint)(dictBuffer3[dictIndex3] << 16) & 0x00ff0000;
                        //wait for byte 3 of dictionary identifier
                        mode = InflateMode.ReadDictionaryId2;

                        continue;

                    case InflateMode.ReadDictionaryId2:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement data buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                byte[] dictBuffer2 = dataCount.activeCancel;
                                int dictIndex2 = dataCount.optionsHandle;
                                dataCount.optionsHandle = dictIndex2 + 1;
                            //read byte 3 of dictionary identifier
                            rootKeywords += (uint)(dictBuffer2[dictIndex2] << 8) & 0x0000ff00;
                        //wait for byte 4 of dictionary identifier
                        mode = InflateMode.ReadDictionaryId1;

                        continue;

                    case InflateMode.ReadDictionaryId1:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement data buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                // The last byte completes rootKeywords, which is copied to the
                                // buffer's childUserData. Returning 2 then tells the caller to
                                // supply a dictionary through PublishFunction, which compares its
                                // checksum with this value.
                                byte[] dictBuffer1 = dataCount.activeCancel;
                                int dictIndex1 = dataCount.optionsHandle;
                                dataCount.optionsHandle = dictIndex1 + 1;
                            //read byte 4 of dictionary identifier
                            rootKeywords += (uint)(dictBuffer1[dictIndex1] & 0xff);
                        //store dictionary identifier
                        dataCount.childUserData = rootKeywords;

                            //wait for dictionary
                            mode = InflateMode.AwaitDictionary;

                        //return
                        return 2;

                    // This state is reached only when AllocateComponent is called again without
                    // PublishFunction having moved mode to Blocks. Setting uriInstance to 0 lets
                    // OpenStore search for a marker from scratch.
                    case InflateMode.AwaitDictionary:
                        //dictionary was not supplied
                        mode = InflateMode.Bad;
                        dataCount.lineLength = StubEventArgs.RebuildConfig(506041);
                        uriInstance = 0;

                        return -2;

                    // result is 0 once a header byte was consumed in this call and -5 otherwise,
                    // and that value is what is passed to AllocateRegistry.
                    case InflateMode.Blocks:
                        //inflate
                        result = propStoreHandle.AllocateRegistry(result);

                            //raise corrupted data error
                            if (result == -3)
                            {
                                // Corrupt block data sets uriInstance to 0, unlike header and
                                // checksum errors, so OpenStore will scan the input for a sync
                                // marker.
                                mode = InflateMode.Bad;

                                uriInstance = 0;

                                //continue to next loop
                                continue;
                            }

                        //reset error code
                        if (result == 0)
                        {
                            // A 0 from the block decoder maps to ok, which is also 0.
                            result = ok;

                        }

                        //check whether decompression is completed
                        if (result != 1)
                        {
                            // Any code other than 1, including -5 when input ran dry, is returned
                            // so the caller can supply more input and call again with mode still
                            // Blocks.
                            return result;
                        }

                        //reset error code
                        result = ok;

                            //get checksum
                            currentGenerator = propStoreHandle.TestDialog();

                            //ignore checksum if necessary
                            if (QuoteBuilder == false)
                            {
                                // Without checksumming, no trailer bytes are read and Done is
                                // reached directly, even though the checksum was just fetched.
                                mode = InflateMode.Done;
                                return 1;
                            }

                            //wait for checksum
                            mode = InflateMode.ReadChecksum4;

                        //continue to next loop
                        continue;

                    case InflateMode.ReadChecksum4:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement date buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                // The trailer is read big-endian into rootKeywords, reusing the
                                // field that held the dictionary identifier.
                                byte[] checkBuffer4 = dataCount.activeCancel;
                                int checkIndex4 = dataCount.optionsHandle;
                                dataCount.optionsHandle = checkIndex4 + 1;
                            //read byte 1 of checksum
                            rootKeywords = (uint)(checkBuffer4[checkIndex4] << 24) & 0xff000000;
                        //wait for byte 2 of checksum
                        mode = InflateMode.ReadChecksum3;

                        continue;

                    case InflateMode.ReadChecksum3:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement date buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                byte[] checkBuffer3 = dataCount.activeCancel;
                                int checkIndex3 = dataCount.optionsHandle;
                                dataCount.optionsHandle = checkIndex3 + 1;
                            //read byte 2 of checksum
                            rootKeywords += (uint)(checkBuffer3[checkIndex3] << 16) & 0x00ff0000;
                        //wait for byte 3 of checksum
                        mode = InflateMode.ReadChecksum2;

                        continue;

                    case InflateMode.ReadChecksum2:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement date buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                byte[] checkBuffer2 = dataCount.activeCancel;
                                int checkIndex2 = dataCount.optionsHandle;
                                dataCount.optionsHandle = checkIndex2 + 1;
                            //read byte 3 of checksum
                            rootKeywords += (uint)(checkBuffer2[checkIndex2] << 8) & 0x0000ff00;
                        //wait for byte 4 of checksum
                        mode = InflateMode.ReadChecksum1;
                        continue;

                    case InflateMode.ReadChecksum1:
                        //if data buffer is empty return
                        if (dataCount.handlerToken == 0)
                        {
                            return result;

                        }

                        //reset error code
                        result = ok;

                            //decrement date buffer
                            dataCount.handlerToken--;

                            //increment streamed bytes count
                            dataCount.dataCount += 1;

                                byte[] checkBuffer1 = dataCount.activeCancel;
                                int checkIndex1 = dataCount.optionsHandle;
                                dataCount.optionsHandle = checkIndex1 + 1;
                            //read byte 4 of checksum
                            rootKeywords += (uint)(checkBuffer1[checkIndex1] & 0xff);
                        //validate checksum
                        if (currentGenerator != rootKeywords)
                        {
                            // If currentGenerator differs from the trailer, mode becomes Bad with
                            // uriInstance 5, so OpenStore will not resynchronise past this error.
                            mode = InflateMode.Bad;
                            dataCount.lineLength = StubEventArgs.RebuildConfig(506084);

                            uriInstance = 5;

                            //continue to next loop
                            continue;
                        }

                        //decompression completed
                        mode = InflateMode.Done;

                        // Done is final; later calls return 1 at once.
                        return 1;

                    // Every InflateMode member has its own case, so this throws only if mode holds
                    // a value not declared in the enum.
                    default:
                        //throw exception
                        throw new CommandInfo(StubEventArgs.RebuildConfig(506127));
                }
            }
        }

        /// <summary>
        /// Sets preset dictionary for the decompressor.
        /// </summary>
        /// <param name="dictionary">Buffer storing dictionary data.</param>
        /// <returns>Returns 0 on success, negative value on error.</returns>
        internal int PublishFunction(byte[] dictionary)
        {
            // Valid only in AwaitDictionary, that is, after AllocateComponent has returned 2; any
            // other state throws.
            int offset = 0;
            // dictionary must not be null, because its Length is read before anything else.
            int length = dictionary.Length;

            //check internal state
            if (mode != InflateMode.AwaitDictionary)
            {
                //throw exception
                throw new CommandInfo(StubEventArgs.RebuildConfig(506127));
            }

            //calculate checksum
            if (ControlSettings.DeployPartition(1, dictionary, 0, dictionary.Length) != dataCount.childUserData)
            {
                // A dictionary whose checksum differs from the identifier read from the stream
                // returns -3 and leaves mode at AwaitDictionary, so another dictionary can be
                // offered.
                return -3;
            }

            //reset checksum
            dataCount.childUserData = ControlSettings.DeployPartition(0, null, 0, 0);

            //check dictionary length
            if (length >= 1 << parentFilter)
            {
                // Only the last window size minus one bytes are kept. For example, windowBits 8
                // and a 1000-byte dictionary give length 255 and offset 745.
                length = (1 << parentFilter) - 1;
                offset = dictionary.Length - length;
            }

            //write buffer
            propStoreHandle.FreeBitmap(dictionary, offset, length);

            //switch to block decompression state
            mode = InflateMode.Blocks;

            //return
            return 0;
        }

        /// <summary>
        /// Searches input for a sync marker and resets decompressor.
        /// </summary>
        /// <returns>Returns 0 on success, negative value on error.</returns>
        internal int OpenStore()
        {
            // Entering from any other state forces Bad and restarts marker progress at 0. Entering
            // while already in Bad keeps uriInstance, so a value of 5 left by a header or checksum
            // error stops the search before it starts.
            if (mode != InflateMode.Bad)
            {
                //reset internal state
                mode = InflateMode.Bad;
                uriInstance = 0;
            }

            //get data util buffer bytes count
            int available;
            if ((available = dataCount.handlerToken) == 0)
            {
                // -5 means no input was available to scan.
                return -5;
            }

            //search sync marker
            int index = dataCount.optionsHandle;
            int marker = uriInstance;
            // uriInstance counts how many bytes of the marker 00 00 FF FF have matched so far, so
            // a marker split across calls is still found.
            for (; available != 0 && marker < 4; available--)
            {
                if (dataCount.activeCancel[index] == syncMarker[marker])
                {
                    marker++;
                }
                else if (dataCount.activeCancel[index] != 0)
                {
                    // A nonzero byte that does not match restarts the count.
                    marker = 0;
                }
                else
                {
                    // A zero byte can only fail to match while FF is expected. After 00 00 the
                    // count stays at 2, since the last two bytes are still 00 00; after 00 00 FF
                    // it drops to 1.
                    marker = 4 - marker;
                }

                // The loop stops just after the fourth marker byte, so index ends on the first
                // byte following the marker.
                index++;
            }

            //reload data util buffer data
            dataCount.dataCount += index - dataCount.optionsHandle;
            // The scanned bytes count as consumed whether or not the marker was found.
            dataCount.optionsHandle = index;
            dataCount.handlerToken = available;

            //update state
            uriInstance = marker;

            //check whether sync marker found
            if (marker != 4)
            {
                // Input ran out before a full marker was seen; mode stays Bad and the partial
                // count is kept for the next call.
                return -3;
            }

            //get input data length
            long totalIn = dataCount.dataCount;

            //get output data length
            long totalOut = dataCount.uriInstance;

            //reset decompressor
            int reset = UnregisterProcess();

            //restore stream data
            dataCount.dataCount = totalIn;
            // UnregisterProcess zeroed both totals, so the saved values are written back. mode is
            // then forced to Blocks, skipping the header states UnregisterProcess would otherwise
            // choose.
            dataCount.uriInstance = totalOut;

            //resume block decompression
            mode = InflateMode.Blocks;

            //return
            return 0;
        }

        /// <summary>
        /// Runs decompression algorithm.
        /// </summary>
        /// <param name="buffer">Data buffer.</param>
        /// <returns>Returns decompression step completion code.</returns>
        internal int CheckClient(DiskConverter buffer)
        {
            // Delegates entirely to the OptionsConverter created in DeleteFile, so DeleteFile must
            // have run first.
            return propStoreHandle.SavePartition();
        }
    }
}
