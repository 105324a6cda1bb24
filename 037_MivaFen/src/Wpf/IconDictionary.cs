/*
 * Implements 12-bit LZW compression and decompression over the byte buffer held by a
 * ReferenceFactory. To encode, call SearchToolbox, then CheckMenu for each chunk of input, then
 * ToggleAssistant. The encoder looks up prefix-plus-byte pairs in a 9001-slot hash table and packs
 * variable-width codes MSB-first into variableHandle.generator, emitting clear code 256 when the
 * table fills or the compression ratio stops improving. To decode, call JoinDisk, then
 * CloneXmlFile or ExitDevice for each output chunk; the decoder rebuilds strings from a linked
 * table and can stop mid-string and resume on the next call. Both sides share the bit buffer, the
 * code width and the factory's position parentAddress, so one instance cannot encode and decode at
 * the same time.
 */
using System;

namespace MivaFen.Wpf
{
    internal class IconDictionary
    {
        /// <summary>
        /// Decoder table entry. generator links to the prefix entry (-1 ends the chain),
        /// currentManager is the string length, parentAddress is the string's last byte and
        /// syncObjectLength is its first byte. Following generator from an entry yields the bytes
        /// from last to first.
        /// </summary>
        private struct BitmapEditor
        {
            internal int generator;
            internal short currentManager;
            internal byte parentAddress;
            internal byte syncObjectLength;
        }

        /// <summary>
        /// Encoder hash slot. generator holds the key (byte &lt;&lt; 12) + prefix code, or -1 when
        /// the slot is empty, and currentManager holds the code assigned to that string.
        /// </summary>
        private struct ConfigLoader
        {
            internal int generator;
            internal short currentManager;
        }

        /// <summary>
        /// Code widths start at 9 bits and are capped at 12 bits (parentAddress).
        /// </summary>
        private const short currentManager = 9;
        /// <summary>
        /// When true, ToggleDockingPane counts down versionInitialized and returns the end code
        /// once fewer bits than one code width remain.
        /// </summary>
        private bool generator = true;
        private const short parentAddress = 12;
        /// <summary>
        /// 256 is the clear code, 257 the end code and 258 the first code given to a new string.
        /// 4095 is the largest 12-bit code and 511 the largest 9-bit code.
        /// </summary>
        private const short syncObjectLength = 256;
        private const short childName = 257;
        private const short keywordsHandle = 258;
        private const short rootGenerator = 4095;
        private const short nodeInstance = 511;
        /// <summary>
        /// At most 3836 codes (258 to 4093) are inserted before a reset, so the 9001-slot table
        /// stays under half full and every probe chain reaches an empty slot.
        /// </summary>
        private const int syncObjectList = 9001;
        /// <summary>
        /// wrapperCount is the shift applied to the byte in the hash index. reasonAvailable sizes
        /// the decoder table, and namesHeader is how many input bytes pass between
        /// compression-ratio checks.
        /// </summary>
        private const int wrapperCount = 5;
        private const int reasonAvailable = 5119;
        private const int namesHeader = 10000;

        /// <summary>
        /// Current code width in bits, used by both the encoder and the decoder.
        /// </summary>
        private short versionPosition;
        /// <summary>
        /// Encoder: largest code that fits the current width; once the next code passes it, codes
        /// widen.
        /// </summary>
        private short valuesLength;
        private short caption;
        /// <summary>
        /// urlList is the bit buffer and parentWrapper the count of valid bits in it; all bit
        /// readers and writers share them.
        /// </summary>
        private int urlList;
        private int parentWrapper;
        /// <summary>
        /// Decoder: colorList is the mask for the current width. versionInitialized is the number
        /// of input bits still unread.
        /// </summary>
        private int colorList;
        /// <summary>
        /// Decoder: how many bytes of string addressList were already written when a full output
        /// span cut it off. Zero means no string is pending.
        /// </summary>
        private int fontHandle;
        private long versionInitialized;
        private bool firstMessage;
        private int addressList;
        /// <summary>
        /// Decoder: optionsHeader is the previous code (-1 after a reset), firstLine the next free
        /// table slot, and parentCancel the value of firstLine past which the width grows.
        /// </summary>
        private int optionsHeader;
        private int firstLine;
        private int parentCancel;
        private BitmapEditor[] childFilter;
        /// <summary>
        /// Encoder: code of the current prefix string, or -1 before the first byte.
        /// </summary>
        private int valuesDisposed;

        /// <summary>
        /// Encoder statistics: nameInstance is the input count for the next ratio check, valuesID
        /// the last ratio, queryLength the input bytes consumed and managerHeader the output bits
        /// emitted. previousReason is the write position past which output is handed off.
        /// </summary>
        private int nameInstance;
        private int valuesID;
        private int queryLength;
        private int managerHeader;
        private int previousReason;
        private ConfigLoader[] urlPosition;

        /// <summary>
        /// Provides the byte array that all codes are read from and written to; its parentAddress
        /// is the current position in that array.
        /// </summary>
        private ReferenceFactory variableHandle;

        internal IconDictionary(ReferenceFactory generator, string currentManager)
        {
            variableHandle = generator;
        }

        /// <summary>
        /// Drops both tables so the next setup call allocates them again, and clears firstMessage.
        /// </summary>
        internal bool SaveConfig()
        {
            childFilter = null;
            firstMessage = false;
            urlPosition = null;
            return true;
        }

        /// <summary>
        /// Starts a decode session; call it before CloneXmlFile or ExitDevice.
        /// </summary>
        internal bool JoinDisk(short generator)
        {
            return SaveBuilder(generator);
        }

        /// <summary>
        /// Starts an encode session; call it before CheckMenu.
        /// </summary>
        internal bool SearchToolbox()
        {
            return ViewBookmark();
        }

        /// <summary>
        /// Ends an encode session, writing the pending prefix code, the end code and any partial
        /// byte.
        /// </summary>
        internal bool ToggleAssistant()
        {
            return FreeToolbox();
        }

        internal void AttachBuilder()
        {
            ShowForm();
        }
        /// <summary>
        /// Builds the decoder table once. Entries 0-255 become single-byte strings of length 1 with
        /// no prefix, while entries 256 and 257 keep length 0.
        /// </summary>
        private bool SelectServer()
        {
            if (childFilter == null)
            {
                childFilter = new BitmapEditor[reasonAvailable];
                // The do-while with i-- runs for i = 255 down to 0, so it sets 256 entries.
                int i = (syncObjectLength - 1);

                do
                {
                    childFilter[i].parentAddress = (byte)i;
                    childFilter[i].syncObjectLength = (byte)i;
                    childFilter[i].currentManager = 1;
                    childFilter[i].generator = -1;
                }
                while (i-- != 0);

                Array.Clear(childFilter, syncObjectLength, 2);
            }

            return true;
        }

        /// <summary>
        /// Resets the decoder: 9-bit codes, an empty bit buffer, no pending string, and table
        /// entries from 258 onward cleared.
        /// </summary>
        private bool SaveBuilder(short generator)
        {
            if (childFilter == null)
            {
                bool result = SelectServer();
            }

            // Tests the first two bytes of the input buffer. If byte 0 is zero and the low bit of
            // byte 1 is set, valuesLength becomes 511 and firstMessage is set; otherwise
            // valuesLength is 510.
            if (variableHandle.generator[0] == 0 && (variableHandle.generator[1] & 1) != 0)
            {
                if (!firstMessage)
                {
                    bool initResult = SelectServer();
                    firstMessage = true;
                }

                valuesLength = nodeInstance;
            }
            else
            {
                valuesLength = nodeInstance - 1;
                firstMessage = false;
            }

            versionPosition = currentManager;
            parentWrapper = 0;
            urlList = 0;
            fontHandle = 0;
            colorList = nodeInstance;
            // The bit budget is the input length times eight; for example, 100 bytes give 800
            // bits.
            versionInitialized = (long)variableHandle.syncObjectLength << 3;

            firstLine = keywordsHandle;
            Array.Clear(childFilter, firstLine, (reasonAvailable - firstLine));
            optionsHeader = -1;
            // Starts at 510, so widening first happens when firstLine reaches 511. After a clear
            // code, PublishDomain uses 511 for LSB-first streams instead.
            parentCancel = (colorList - 1);
            return true;
        }

        /// <summary>
        /// Decodes MSB-first codes.
        /// </summary>
        private bool CloneXmlFile(byte[] generator, int currentManager, int parentAddress)
        {
            return PublishDomain(generator, currentManager, parentAddress, false, ReferenceConverter.ShowStub(507497));
        }

        /// <summary>
        /// Decodes LSB-first codes.
        /// </summary>
        private bool ExitDevice(byte[] generator, int currentManager, int parentAddress)
        {
            return PublishDomain(generator, currentManager, parentAddress, true, ReferenceConverter.ShowStub(507516));
        }

        /// <summary>
        /// Decodes into generator from index currentManager for parentAddress bytes;
        /// syncObjectLength selects LSB-first bit order. Returns true when the span is filled or
        /// the end code is read, and false on an invalid code or a full table. A string that does
        /// not fit is partly written, and the rest is kept for the next call.
        /// </summary>
        private bool PublishDomain(byte[] generator, int currentManager, int parentAddress, bool syncObjectLength, string childName)
        {
            int i;
            int j;
            int tempValue;

            // Resumes a string cut off by the previous call; j is the number of its bytes not yet
            // written.
            if (fontHandle != 0)
            {
                i = addressList;

                j = childFilter[i].currentManager - fontHandle;

                // Still too long: skip the trailing bytes along the chain, then write the next
                // parentAddress bytes backward. For example, with length 10, 3 bytes done and room
                // for 4, j is 7, the walk stops at the length-7 entry, bytes 3-6 are written and
                // fontHandle becomes 7.
                if (j > parentAddress)
                {
                    fontHandle += parentAddress;

                    do
                    {
                        i = childFilter[i].generator;
                    }
                    while (--j > parentAddress && i != -1);

                    if (i != -1)
                    {
                        tempValue = parentAddress;
                        do
                        {
                            tempValue--;

                            generator[currentManager + tempValue] = childFilter[i].parentAddress;
                            i = childFilter[i].generator;
                        }
                        while (--parentAddress != 0 && i != -1);
                    }

                    return true;
                }

                // The rest fits, so advance the offset past it first, then write backward using
                // negative indices.
                currentManager += j;
                parentAddress -= j;

                tempValue = 0;

                do
                {
                    tempValue--;

                    generator[currentManager + tempValue] = childFilter[i].parentAddress;
                    i = childFilter[i].generator;
                }
                while (--j != 0 && i != -1);

                fontHandle = 0;
            }

            short symbol = 0;

            while (parentAddress > 0)
            {
                ToggleDockingPane(out symbol, syncObjectLength);

                if (symbol == IconDictionary.childName)
                {
                    break;
                }

                // Clear code: reset the table and width, skipping repeated clear codes. The code
                // after it must be a literal byte, otherwise the call returns false.
                if (symbol == IconDictionary.syncObjectLength)
                {
                    do
                    {
                        firstLine = keywordsHandle;
                        Array.Clear(childFilter, firstLine, (reasonAvailable - firstLine));

                        versionPosition = IconDictionary.currentManager;
                        colorList = nodeInstance;
                        // MSB-first streams widen when firstLine reaches 511; LSB-first streams
                        // widen one entry later, at 512.
                        parentCancel = (colorList - (syncObjectLength ? 0 : 1));

                        ToggleDockingPane(out symbol, syncObjectLength);
                    }
                    while (symbol == IconDictionary.syncObjectLength);

                    if (symbol == IconDictionary.childName)
                    {
                        break;
                    }

                    if (symbol > IconDictionary.syncObjectLength)
                    {
                        return false;
                    }

                    generator[currentManager] = (byte)symbol;
                    currentManager++;
                    parentAddress--;
                    optionsHeader = symbol;
                }
                else
                {
                    int matchLength = symbol;

                    // Any other code adds a table entry: the previous string plus the first byte
                    // of the current string.
                    if (firstLine < 0 || firstLine >= reasonAvailable)
                    {
                        return false;
                    }

                    childFilter[firstLine].generator = optionsHeader;

                    // Fails when there is no previous code, for example when a non-literal code
                    // follows a reset and optionsHeader is -1.
                    if (childFilter[firstLine].generator < 0 || childFilter[firstLine].generator >= reasonAvailable)
                    {
                        return false;
                    }

                    childFilter[firstLine].syncObjectLength = childFilter[childFilter[firstLine].generator].syncObjectLength;

                    childFilter[firstLine].currentManager = (short)(childFilter[childFilter[firstLine].generator].currentManager + 1);

                    // A code already in the table supplies its first byte. A code equal to the
                    // slot being created ends with its own first byte, which is the previous
                    // string's first byte.
                    childFilter[firstLine].parentAddress = matchLength < firstLine ? childFilter[matchLength].syncObjectLength : childFilter[firstLine].syncObjectLength;

                    // Width grows up to 12 bits. For example, with MSB-first order, firstLine
                    // reaching 511 gives 10 bits, mask 1023 and threshold 1022.
                    if (++firstLine > parentCancel)
                    {
                        if (++versionPosition > IconDictionary.parentAddress)
                        {
                            versionPosition = IconDictionary.parentAddress;
                        }

                        colorList = RebuildForm(versionPosition);
                        parentCancel = (colorList - (syncObjectLength ? 0 : 1));
                    }

                    optionsHeader = symbol;

                    // Codes 258 and above expand through the table chain, which is written
                    // backward because the chain runs from the last byte to the first.
                    if (symbol >= IconDictionary.syncObjectLength)
                    {
                        // set match mark

                        int markFrom = currentManager;
                        int indexFrom = matchLength;

                        // Length zero marks a slot that was never assigned.
                        if (childFilter[indexFrom].currentManager == 0)
                        {
                            return false;
                        }

                        if (syncObjectLength)
                        {
                            // The string is longer than the room left: walk back to the prefix
                            // whose length equals the room, write it, and keep addressList and
                            // fontHandle so the next call writes the rest.
                            if (childFilter[indexFrom].currentManager > parentAddress)
                            {
                                addressList = symbol;
                                do
                                {
                                    indexFrom = childFilter[indexFrom].generator;
                                }
                                while (indexFrom != -1 && childFilter[indexFrom].currentManager > parentAddress);

                                if (indexFrom == -1)
                                {
                                    break;
                                }

                                fontHandle = parentAddress;

                                tempValue = parentAddress;
                                do
                                {
                                    tempValue--;

                                    generator[currentManager + tempValue] = childFilter[indexFrom].parentAddress;
                                    indexFrom = childFilter[indexFrom].generator;
                                }
                                while (--parentAddress != 0 && indexFrom != -1);

                                break;
                            }

                            // The whole string fits: advance the offset past it, then fill
                            // backward down to markFrom.
                            currentManager += childFilter[indexFrom].currentManager;
                            parentAddress -= childFilter[indexFrom].currentManager;

                            int pos = currentManager;
                            do
                            {
                                pos--;

                                generator[pos] = childFilter[indexFrom].parentAddress;
                                indexFrom = childFilter[indexFrom].generator;

                                if (indexFrom == -1)
                                {
                                    break;
                                }
                            }
                            while (pos > markFrom);
                        }
                        else
                        {
                            // Same partial-write handling for MSB-first order. NavigateTeltanex
                            // has an empty body, so these paths simply stop.
                            if (childFilter[indexFrom].currentManager > parentAddress)
                            {
                                addressList = symbol;
                                do
                                {
                                    indexFrom = childFilter[indexFrom].generator;
                                }
                                while (indexFrom != -1 && childFilter[indexFrom].currentManager > parentAddress);

                                if (indexFrom == -1)
                                {
                                    break;
                                }

                                fontHandle = parentAddress;

                                tempValue = parentAddress;

                                do
                                {
                                    tempValue--;

                                    generator[currentManager + tempValue] = childFilter[indexFrom].parentAddress;

                                    indexFrom = childFilter[indexFrom].generator;
                                }
                                while (--parentAddress != 0 && indexFrom != -1);

                                if (indexFrom == -1)
                                {
                                    break;
                                }

                                NavigateTeltanex();
                                break;
                            }

                            // Writes available bytes at offsets available-1 down to 0. If the
                            // chain has more entries than the stored length, decoding stops and
                            // the call returns false.
                            int available = childFilter[indexFrom].currentManager;

                            int pos = available;

                            do
                            {
                                pos--;

                                int tempValue2 = childFilter[indexFrom].parentAddress;

                                indexFrom = childFilter[indexFrom].generator;

                                generator[currentManager + pos] = (byte)tempValue2;
                            }
                            while (indexFrom != -1 && pos > 0);

                            if (indexFrom != -1)
                            {
                                NavigateTeltanex();
                                break;
                            }

                            currentManager += available;
                            parentAddress -= available;
                        }
                    }
                    else
                    {
                        // Literal codes below 256 are written as single bytes.
                        generator[currentManager] = (byte)symbol;
                        currentManager++;
                        parentAddress--;
                    }
                }
            }

            // An unfilled span counts as success only when decoding stopped at the end code.
            if (parentAddress > 0)
            {
                if (symbol == IconDictionary.childName)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Allocates the encoder hash table. Its slots hold key 0 until DisconnectPlugin marks them
        /// empty.
        /// </summary>
        internal bool ReduceComponent()
        {
            urlPosition = new ConfigLoader[syncObjectList];
            return true;
        }

        private bool ViewBookmark()
        {
            if (urlPosition == null)
            {
                ReduceComponent();
            }

            versionPosition = currentManager;
            valuesLength = nodeInstance;
            caption = keywordsHandle;
            parentWrapper = 0;
            urlList = 0;
            nameInstance = namesHeader;
            valuesID = 0;
            queryLength = 0;
            managerHeader = 0;
            // Set five below variableHandle.currentManager. One input byte can append two codes of
            // at most two bytes each before the next check.
            previousReason = (variableHandle.currentManager - 1 - 4);
            DisconnectPlugin();
            valuesDisposed = -1;
            return true;
        }

        /// <summary>
        /// Hands off buffered output first, then writes the pending prefix and end code 257.
        /// Leftover bits go into one final byte padded with zeros on the right; for example, the
        /// bits 101 become 10100000.
        /// </summary>
        private bool FreeToolbox()
        {
            if (variableHandle.parentAddress > 0)
            {
                variableHandle.syncObjectLength = variableHandle.parentAddress;

                bool emptyResult = variableHandle.OpenAssistant();

                variableHandle.parentAddress = 0;
            }

            if (valuesDisposed != -1)
            {
                BuildDialog(valuesDisposed);
                valuesDisposed = -1;
            }

            BuildDialog(childName);

            if (parentWrapper > 0)
            {
                variableHandle.generator[variableHandle.parentAddress] = (byte)(urlList << (8 - parentWrapper));
                variableHandle.parentAddress++;
            }

            variableHandle.syncObjectLength = variableHandle.parentAddress;
            return true;
        }

        /// <summary>
        /// Encodes generator from index currentManager for parentAddress bytes. It may be called
        /// repeatedly, because the prefix code carries over in valuesDisposed.
        /// </summary>
        internal bool CheckMenu(byte[] generator, int currentManager, int parentAddress)
        {
            // At the start of a session, emit a clear code and take the first byte as the prefix.
            if (valuesDisposed == -1)
            {
                if (parentAddress > 0)
                {
                    BuildDialog(syncObjectLength);
                    valuesDisposed = generator[currentManager];
                    currentManager++;
                    parentAddress--;
                    queryLength++;
                }
            }

            while (parentAddress > 0)
            {
                int frontAddress = generator[currentManager];

                currentManager++;
                parentAddress--;
                queryLength++;

                // The key combines the byte and the prefix without collisions, since the prefix is
                // below 4096; the index mixes the two. For example, byte 65 with prefix 66 gives
                // key 266306 and index 2080 ^ 66 = 2146.
                int key = (frontAddress << IconDictionary.parentAddress) + valuesDisposed;

                int index = (frontAddress << wrapperCount) ^ valuesDisposed;

                if (index >= syncObjectList)
                {
                    index -= syncObjectList;
                }

                // Hit: the longer string already exists, so it becomes the new prefix without any
                // output.
                if (urlPosition[index].generator == key)
                {
                    valuesDisposed = urlPosition[index].currentManager;
                }
                else
                {
                    bool found = false;
                    if (urlPosition[index].generator >= 0)
                    {
                        // Probes backward by step = 9001 - index, wrapping around, until it finds
                        // the key or an empty slot with key -1. Starting from index 2146, the step
                        // 6855 visits 4292 and then 6438.
                        int step = syncObjectList - index;
                        if (index == 0)
                        {
                            step = 1;
                        }

                        do
                        {
                            index -= step;

                            if (index < 0)
                            {
                                index += syncObjectList;
                            }

                            if (urlPosition[index].generator == key)
                            {
                                valuesDisposed = urlPosition[index].currentManager;
                                found = true;
                                break;
                            }
                        }
                        while (urlPosition[index].generator >= 0);
                    }

                    if (!found)
                    {
                        // Miss: hand off the buffer if it is nearly full, emit the prefix code,
                        // restart the prefix at this byte and record the new string under code
                        // caption.
                        if (variableHandle.parentAddress > previousReason)
                        {
                            variableHandle.syncObjectLength = variableHandle.parentAddress;

                            bool emptyResult = variableHandle.OpenAssistant();

                            variableHandle.parentAddress = 0;
                        }

                        BuildDialog(valuesDisposed);

                        valuesDisposed = frontAddress;

                        urlPosition[index].currentManager = caption;
                        caption++;

                        urlPosition[index].generator = key;

                        // Table full at 4094: clear the hash table, emit a clear code at the
                        // current width, then drop back to 9 bits.
                        if (caption == (rootGenerator - 1))
                        {
                            DisconnectPlugin();

                            valuesID = 0;
                            queryLength = 0;
                            managerHeader = 0;

                            caption = keywordsHandle;

                            BuildDialog(syncObjectLength);

                            versionPosition = IconDictionary.currentManager;
                            valuesLength = nodeInstance;
                        }
                        else if (caption > valuesLength)
                        {
                            versionPosition++;
                            valuesLength = (short)RebuildForm(versionPosition);
                        }
                        else if (queryLength >= nameInstance)
                        {
                            nameInstance = (queryLength + namesHeader);

                            int ratio;

                            // Above 0x7FFFFF bytes, shifting left by 8 could overflow an int, so
                            // the bit count is scaled down instead.
                            if (queryLength > 0x7FFFFF)
                            {
                                ratio = (managerHeader >> 8);
                                ratio = (ratio == 0) ? Int32.MaxValue : (queryLength / ratio);
                            }
                            else
                            {
                                ratio = ((queryLength << 8) / managerHeader);
                            }

                            if (ratio <= valuesID)
                            {
                                DisconnectPlugin();

                                valuesID = 0;
                                queryLength = 0;
                                managerHeader = 0;

                                caption = keywordsHandle;

                                BuildDialog(syncObjectLength);

                                versionPosition = IconDictionary.currentManager;
                                valuesLength = nodeInstance;
                            }
                            else
                            {
                                valuesID = ratio;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Releases both tables; a setup call allocates them again.
        /// </summary>
        private void ShowForm()
        {
            childFilter = null;
            urlPosition = null;
        }

        /// <summary>
        /// All-ones mask for a width; for example, 10 gives 1023.
        /// </summary>
        private static int RebuildForm(int generator)
        {
            return ((1 << generator) - 1);
        }

        /// <summary>
        /// Appends a code MSB-first: shifts it into urlList and writes whole bytes from the top. A
        /// width of at most 12 plus fewer than 8 leftover bits means at most two bytes per call.
        /// For example, code 256 at 9 bits into an empty buffer writes 0x80 and keeps one zero bit.
        /// </summary>
        private void BuildDialog(int generator)
        {
            urlList = (urlList << versionPosition) | generator;
            parentWrapper += versionPosition;

            variableHandle.generator[variableHandle.parentAddress] = (byte)(urlList >> (parentWrapper - 8));
            variableHandle.parentAddress++;
            parentWrapper -= 8;

            if (parentWrapper >= 8)
            {
                variableHandle.generator[variableHandle.parentAddress] = (byte)(urlList >> (parentWrapper - 8));
                variableHandle.parentAddress++;
                parentWrapper -= 8;
            }

            managerHeader += versionPosition;
        }

        /// <summary>
        /// Marks all 9001 slots empty, eight per pass from the top. 1125 passes clear indices 9000
        /// down to 1, and the tail loop clears index 0.
        /// </summary>
        private void DisconnectPlugin()
        {
            int i = (syncObjectList - 1);
            int length = i - 8 + 1;

            do
            {
                length -= 8;
                urlPosition[i - 7].generator = -1;
                urlPosition[i - 6].generator = -1;
                urlPosition[i - 5].generator = -1;
                urlPosition[i - 4].generator = -1;
                urlPosition[i - 3].generator = -1;
                urlPosition[i - 2].generator = -1;
                urlPosition[i - 1].generator = -1;
                urlPosition[i].generator = -1;
                i -= 8;
            }
            while (length >= 0);

            length += 8;

            while (length > 0)
            {
                urlPosition[i].generator = -1;
                length--;
                i--;
            }
        }

        /// <summary>
        /// Reads one code in the chosen bit order. With the bit budget on, it returns end code 257
        /// instead once fewer than a width's worth of bits remain, so a stream without an end code
        /// still stops.
        /// </summary>
        private void ToggleDockingPane(out short generator, bool currentManager)
        {
            if (this.generator == true)
            {
                if (versionInitialized < versionPosition)
                {
                    generator = childName;
                    return;
                }

                if (currentManager)
                {
                    ReplaceComponent(out generator);
                }
                else
                {
                    HideVector(out generator);
                }

                versionInitialized -= versionPosition;
            }
            else
            {
                if (currentManager)
                {
                    ReplaceComponent(out generator);
                }
                else
                {
                    HideVector(out generator);
                }
            }
        }

        /// <summary>
        /// MSB-first read: shifts one or two bytes into the low end and takes the top width bits.
        /// For example, bytes 0x80 0x00 at 9 bits give 256 and leave 7 bits.
        /// </summary>
        private void HideVector(out short generator)
        {
            urlList = (urlList << 8) | variableHandle.generator[variableHandle.parentAddress];
            variableHandle.parentAddress++;

            parentWrapper += 8;

            if (parentWrapper < versionPosition)
            {
                urlList = (urlList << 8) | variableHandle.generator[variableHandle.parentAddress];
                variableHandle.parentAddress++;

                parentWrapper += 8;
            }

            generator = (short)(urlList >> (parentWrapper - versionPosition) & colorList);
            parentWrapper -= versionPosition;
        }

        /// <summary>
        /// LSB-first read: places bytes above the bits already held, takes the low width bits and
        /// shifts them out. For example, bytes 0x00 0x01 at 9 bits give 256 and leave 7 bits.
        /// </summary>
        private void ReplaceComponent(out short generator)
        {
            urlList |= (variableHandle.generator[variableHandle.parentAddress] << parentWrapper);
            variableHandle.parentAddress++;

            parentWrapper += 8;

            if (parentWrapper < versionPosition)
            {
                urlList |= (variableHandle.generator[variableHandle.parentAddress] << parentWrapper);
                variableHandle.parentAddress++;

                parentWrapper += 8;
            }

            generator = (short)(urlList & colorList);

            urlList = (urlList >> versionPosition);
            parentWrapper -= versionPosition;
        }

        /// <summary>
        /// Has an empty body; the MSB-first decode paths that call it stop right after.
        /// </summary>
        private void NavigateTeltanex()
        {
        }
    }
}
