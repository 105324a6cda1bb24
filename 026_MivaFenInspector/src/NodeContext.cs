/*
 * Parses a CFF font program from a stream and answers glyph, name, encoding and subroutine lookups
 * for the rest of the inspector. CopyAssembly must run first: it reads the header and the four
 * leading INDEX structures, decodes the Top DICT, then follows the offsets stored there to the
 * private dicts, CharStrings, the FD array and FDSelect, the charset and the encoding. Everything
 * it fills in is then read back by the lookup methods near the end of the class. Glyph counts,
 * scale values and line metrics are written into fields inherited from ReferenceCollection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds the raw INDEX entries as byte arrays and decodes DICT data into DiskScope (top and
    /// font dicts) and AspectTree (private dicts).
    /// </summary>
    class NodeContext : ReferenceCollection
    {
        /// <summary>
        /// Shared four-byte scratch buffer that is passed to every RegistryQueue reader call, so
        /// reads on one instance must not run concurrently.
        /// </summary>
        byte[] readBuffer = new byte[4];
        List<byte[]> nameIndex;
        List<byte[]> topDictIndex;
        List<byte[]> stringIndex;
        List<byte[]> globalSubrsIndex;
        List<byte[]> charStringsIndex;
        List<byte[]> fdArrayIndex;
        /// <summary>
        /// One entry per FD array dict that has a Private DICT. The entry is null when that private
        /// dict has no Subrs offset.
        /// </summary>
        List<List<byte[]>> fontDictSubrs;
        List<byte[]> localSubrsIndex;
        /// <summary>
        /// Font dict number for each glyph, sized to the CharStrings count. It stays null for fonts
        /// without an FD array.
        /// </summary>
        int[] fontDictSelect;
        /// <summary>
        /// Creates the empty dict holders that CopyAssembly fills. No INDEX list exists until
        /// CopyAssembly runs.
        /// </summary>
        internal NodeContext()
        {
            outputLength = (DeploymentScope)(0 + 1);
            topDict = new DiskScope();
            privateDict = new AspectTree();
            fontDicts = new List<DiskScope>();
            privateDicts = new List<AspectTree>();
            fontDictSubrs = new List<List<byte[]>>();
        }
        DiskScope topDict;
        internal DiskScope OrderAction
        {
            get
            {
                return topDict;
            }
            set
            {
                topDict = value;
            }
        }
        List<DiskScope> fontDicts;
        internal List<DiskScope> ExitStub
        {
            get
            {
                return fontDicts;
            }
        }
        AspectTree privateDict;
        List<AspectTree> privateDicts;
        ClientTree charset;
        internal ClientTree ViewDeployment
        {
            get
            {
                return charset;
            }
            set
            {
                charset = value;
            }
        }
        FileInfo fontEncoding;
        internal FileInfo EnableDisk
        {
            get
            {
                return fontEncoding;
            }
            set
            {
                fontEncoding = value;
            }
        }
        /// <summary>
        /// Number of entries in the String INDEX. It is only valid after CopyAssembly has assigned
        /// stringIndex.
        /// </summary>
        internal int DisposeMenuItem
        {
            get
            {
                return stringIndex.Count;
            }
        }
        DockingPaneAttribute[] attributes;
        internal override DockingPaneAttribute[] QuoteLine
        {
            get
            {
                return attributes;
            }
        }
        /// <summary>
        /// Reads the whole font in a fixed order. The four header bytes come first, then the Name,
        /// Top DICT, String and Global Subr INDEXes in sequence, then seeks to offsets taken from
        /// the Top DICT. When loadTables is true and the font is not CID-keyed, it also builds the
        /// attribute table and calls DeployFile.
        /// </summary>
        internal void CopyAssembly(Stream stream, bool loadTables)
        {
            int majorVersion = stream.ReadByte();
            int minorVersion = stream.ReadByte();
            int headerSize = stream.ReadByte();
            int offsetSize = stream.ReadByte();
            // The header size counts the four bytes already read. Any extra header bytes are
            // skipped so the Name INDEX starts in the right place. A header size of 4 skips
            // nothing.
            if ((headerSize - 4) > 0)
            {
                stream.Seek((long)(headerSize - 4), SeekOrigin.Current);
            }
            nameIndex = ReadIndex(stream);
            topDictIndex = ReadIndex(stream);
            stringIndex = ReadIndex(stream);
            globalSubrsIndex = ReadIndex(stream);
            // Only the first Top DICT is decoded, so for a font set only the first font is used.
            ParseDict(topDict, topDictIndex[0], false);
            // A nonzero userDataCount, which only the escaped operator 30 sets, marks the font as
            // CID-keyed. The Top-level Private DICT is loaded here only for non-CID fonts, and
            // only when both its offset and its size are known.
            if (topDict.userDataCount == 0 && topDict.queryMap != 0 && topDict.lastTimer > 0)
            {
                stream.Seek((long)topDict.queryMap, SeekOrigin.Begin);
                // The buffer length is capped at the bytes left in the stream. A size past the end
                // therefore yields a short dict and does not throw.
                byte[] privateData = new byte[ClampLength(stream, (long)topDict.lastTimer)];
                stream.Read(privateData, 0, privateData.Length);
                ParseDict(privateDict, privateData, true);
            }
            // CharStrings are always read, even when the offset is zero, because the glyph count
            // and every glyph lookup depend on this INDEX.
            stream.Seek((long)topDict.colorSet, SeekOrigin.Begin);
            charStringsIndex = ReadIndex(stream);
            if (topDict.userDataCount != 0)
            {
                stream.Seek((long)topDict.generatorCollection, SeekOrigin.Begin);
                fdArrayIndex = ReadIndex(stream);
                // Each FD array entry is itself a Top-style DICT with its own Private DICT. Its
                // Subrs offset is relative to the start of that private dict, which is why the
                // seek adds queryMap to nameSet.
                for (int index = 0; index < fdArrayIndex.Count; index += 1)
                {
                    DiskScope fontDict = new DiskScope();
                    ParseDict(fontDict, fdArrayIndex[index], false);
                    fontDicts.Add(fontDict);
                    if (fontDict.queryMap != 0 && fontDict.lastTimer > 0)
                    {
                        stream.Seek((long)fontDict.queryMap, SeekOrigin.Begin);
                        byte[] privateData = new byte[ClampLength(stream, (long)fontDict.lastTimer)];
                        stream.Read(privateData, 0, privateData.Length);
                        AspectTree fontPrivateDict = new AspectTree();
                        ParseDict(fontPrivateDict, privateData, true);
                        if (fontPrivateDict.nameSet > 0)
                        {
                            stream.Seek((long)(fontDict.queryMap + fontPrivateDict.nameSet), SeekOrigin.Begin);
                            List<byte[]> subrs = ReadIndex(stream);
                            fontDictSubrs.Add(subrs);
                        }
                        else
                        {
                            fontDictSubrs.Add(null);
                        }
                    }
                }
                // FDSelect is read after the FD array. It needs charStringsIndex to size its
                // table, so it must come after the CharStrings read above.
                stream.Seek((long)topDict.containerHandle, SeekOrigin.Begin);
                ReadFontDictSelect(stream);
            }
            // The Top-level Private DICT is decoded again here, this time to find its local Subrs
            // INDEX. The Subrs offset is again relative to the private dict's start.
            if (topDict.queryMap != 0 && topDict.lastTimer > 0)
            {
                stream.Seek((long)topDict.queryMap, SeekOrigin.Begin);
                byte[] privateData = new byte[ClampLength(stream, (long)topDict.lastTimer)];
                stream.Read(privateData, 0, privateData.Length);
                AspectTree topPrivateDict = new AspectTree();
                ParseDict(topPrivateDict, privateData, true);
                if (topPrivateDict.nameSet > 0)
                {
                    stream.Seek((long)(topDict.queryMap + topPrivateDict.nameSet), SeekOrigin.Begin);
                    localSubrsIndex = ReadIndex(stream);
                }
            }
            // TestStream must hold the CharStrings count before ReadCharset runs, because the
            // charset arrays are sized from it.
            TestStream = charStringsIndex.Count;
            if (TestStream > 0)
            {
                // Charset offsets 0, 1 and 2 name predefined charsets and carry no data in the
                // file, so the stream is repositioned only for larger values.
                if (topDict.colorMap > 2)
                {
                    stream.Seek((long)topDict.colorMap, SeekOrigin.Begin);
                }
                // CID-keyed fonts need the reverse CID-to-glyph table at once, because the glyph
                // count at the CID branch below is derived from the largest CID.
                bool buildLookup = topDict.userDataCount != 0;
                ReadCharset(stream, (int)topDict.colorMap, buildLookup);
                if (topDict.userDataCount == 0)
                {
                    // Encoding offsets 0 and 1 name predefined encodings, so only larger values
                    // cause a seek. CID fonts have no encoding and skip this step.
                    if (topDict.parentFont > 1)
                    {
                        stream.Seek((long)topDict.parentFont, SeekOrigin.Begin);
                    }
                    ReadEncoding(stream, (int)topDict.parentFont);
                }
            }
            // Without a FontMatrix, the scale is taken as 1000 when loadTables is set, or as the
            // current log value otherwise, and the matrix is built as its reciprocal. With a
            // matrix, the reciprocal of handler.SplitBookmark is rounded to the nearest integer,
            // so 0.001 gives 1000.
            if (topDict.handler == null)
            {
                topDict.lastColor = (uint)(loadTables ? 1000 : log);
                topDict.handler = new ProjectLayout(1.0 / topDict.lastColor, 0.0, 0.0, 1.0 / topDict.lastColor, 0.0, 0.0);
            }
            else
            {
                topDict.lastColor = (uint)(1.0 / topDict.handler.SplitBookmark + 0.5);
            }
            if (topDict.userDataCount != 0)
            {
                // For CID fonts the count becomes the largest CID plus one. For example, CIDs up
                // to 8719 give 8720.
                TestStream = (int)charset.currentNode + 1;
            }
            else
            {
                TestStream = charStringsIndex.Count;
            }
            variableInstance = new LineList();
            log = (ushort)topDict.lastColor;
            rootUserData = (short)variableInstance.currentNode;
            timerID = (short)variableInstance.activeAddress;
            // Starts at 1.2 times log, so 1000 gives 1200. It is then raised to rootUserData minus
            // timerID when that difference is larger.
            lockDisposed = (short)(log * 24 / 20);
            if (lockDisposed < rootUserData - timerID)
            {
                lockDisposed = (short)(rootUserData - timerID);
            }
            currentLog = (short)topDict.managerInstance;
            cancelCache = (short)topDict.previousContainer;
            // The attribute table is built only for non-CID fonts and only when loadTables is set.
            // In every other case the method ends here without calling DeployFile.
            if (!loadTables || topDict.userDataCount != 0)
            {
                return;
            }
            attributes = new DockingPaneAttribute[1];
            DockingPaneAttribute attribute = new DockingPaneAttribute();
            attribute.RemoveProcess = (ushort)(0 + 1);
            attribute.ConnectActivity = (ushort)(0 + 1);
            attribute.Encoding = (PackageLoader)0;
            attributes[0] = attribute;
            // reasonHeader is only assigned when it is still null. It is not updated if slot 0 is
            // replaced below.
            if (reasonHeader == null)
            {
                reasonHeader = attribute;
            }
            // A non-empty encoding replaces the default attribute. Encoding offset 1 yields
            // ConnectActivity 2 and Encoding 1, and every other offset yields 1 and 0.
            if (fontEncoding.userDataDisposed > 0)
            {
                attribute = new DockingPaneAttribute();
                attribute.RemoveProcess = (ushort)(0 + 1);
                if (fontEncoding.activeAddress == 0)
                {
                    attribute.ConnectActivity = (ushort)(0 + 1);
                    attribute.Encoding = (PackageLoader)0;
                }
                else
                    if (fontEncoding.activeAddress == 1)
                {
                    attribute.ConnectActivity = (ushort)(1 + 1);
                    attribute.Encoding = (PackageLoader)1;
                }
                else
                {
                    attribute.ConnectActivity = (ushort)(0 + 1);
                    attribute.Encoding = (PackageLoader)0;
                }
                attributes[0] = attribute;
            }
            DeployFile();
        }
        /// <summary>
        /// Reads one INDEX at the stream's current position and leaves the stream just past its
        /// data. A count of zero reads nothing more and returns an empty list.
        /// </summary>
        List<byte[]> ReadIndex(Stream stream)
        {
            List<byte[]> items = new List<byte[]>();
            int count = RegistryQueue.SplitBookmark(stream, readBuffer);
            if (count > 0)
            {
                int offsetSize = RegistryQueue.AddProcess(stream);
                // There are count + 1 offsets, and each item's length is the difference between
                // neighbouring offsets. Offset sizes 1 to 4 each pick one reader. Any other size
                // leaves every offset at zero, so every item is empty.
                uint[] offsets = new uint[count + 1];
                for (int index = 0; index < count + 1; index += 1)
                {
                    switch (offsetSize - 1)
                    {
                        case 0:
                            offsets[index] = (uint)RegistryQueue.AddProcess(stream);
                            break;
                        case 1:
                            offsets[index] = RegistryQueue.SplitBookmark(stream, readBuffer);
                            break;
                        case 2:
                            offsets[index] = RegistryQueue.Publish(stream, readBuffer);
                            break;
                        case 3:
                            offsets[index] = RegistryQueue.HideSolution(stream, readBuffer);
                            break;
                    }
                }
                // Items are read back to back from the current position, so the offsets only
                // supply lengths. Offsets 1, 4 and 9 give items of 3 and 5 bytes. A decreasing
                // pair gives an empty item, and lengths past the end are clamped.
                for (int index = 0; index < count; index += 1)
                {
                    long itemLength = offsets[index + 1] > offsets[index] ? (long)(offsets[index + 1] - offsets[index]) : 0L;
                    byte[] item = new byte[ClampLength(stream, itemLength)];
                    stream.Read(item, 0, item.Length);
                    items.Add(item);
                }
            }
            return items;
        }
        /// <summary>
        /// Returns the requested length limited to the bytes remaining and to int.MaxValue.
        /// Negative values become zero. Asking for 500 bytes with 200 left gives 200.
        /// </summary>
        int ClampLength(Stream stream, long length)
        {
            long remaining = Math.Max(stream.Length - stream.Position, 0L);
            return (int)Math.Min(Math.Max(length, 0L), Math.Min(remaining, (long)int.MaxValue));
        }
        /// <summary>
        /// Decodes DICT bytes into operands and operators. Numbers are pushed onto a stack, and
        /// each operator byte hands the stack to the top or private setter chosen by isPrivate. The
        /// setters consume operands, and anything left over stays available for the next operator.
        /// </summary>
        void ParseDict(object dict, byte[] data, bool isPrivate)
        {
            Stack<double> operands = new Stack<double>();
            int b0 = 0;
            int b1 = 0;
            int b2 = 0;
            int b3 = 0;
            int b4 = 0;
            double value = 0.0;
            for (int position = 0; position < data.Length; position += 1)
            {
                // b1 to b4 are refreshed only while they lie inside the data. Near the end they
                // keep values from earlier positions.
                b0 = data[position];
                if (position + 1 < data.Length)
                {
                    b1 = data[position + 1];
                }
                if (position + 2 < data.Length)
                {
                    b2 = data[position + 2];
                }
                if (position + 3 < data.Length)
                {
                    b3 = data[position + 3];
                }
                if (position + 4 < data.Length)
                {
                    b4 = data[position + 4];
                }
                // Bytes 0 to 21 are operators. Byte 12 is an escape whose second byte, b1, selects
                // the operator and is skipped afterwards.
                if (b0 <= 21 && b0 >= 0)
                {
                    if (isPrivate)
                    {
                        SetPrivateDictValue(dict as AspectTree, operands, b0, b1);
                    }
                    else
                    {
                        SetTopDictValue(dict as DiskScope, operands, b0, b1);
                    }
                    if (b0 == 12)
                    {
                        position += 1;
                    }
                    continue;
                }
                else if (b0 <= 246 && b0 >= 32)
                {
                    // Single-byte integers cover -107 to 107. For example, byte 139 gives 0 and
                    // byte 32 gives -107.
                    value = b0 - 139;
                    operands.Push(value);
                    continue;
                }
                else if (b0 <= 250 && b0 >= 247)
                {
                    // Two-byte positive form covering 108 to 1131. Bytes 247 and 0 give 108, and
                    // bytes 250 and 255 give 1131.
                    value = (b0 - 247) * 256 + b1 + 108;
                    operands.Push(value);
                    position += 1;
                    continue;
                }
                else if (b0 <= 254 && b0 >= 251)
                {
                    // Mirror of the positive form, covering -108 to -1131. Bytes 251 and 0 give
                    // -108.
                    value = -(b0 - 251) * 256 - b1 - 108;
                    operands.Push(value);
                    position += 1;
                    continue;
                }
                else if (b0 == 28)
                {
                    // The short form reads a big-endian 16-bit value, and the cast to short
                    // restores its sign. Bytes FF FF give -1.
                    value = (short)((b1 << 8) + b2);
                    operands.Push(value);
                    position += 2;
                    continue;
                }
                else if (b0 == 29)
                {
                    // The long form reads a big-endian 32-bit value. Int arithmetic wraps, so a
                    // high first byte yields a negative number.
                    value = (b1 << 24) + (b2 << 16) + (b3 << 8) + b4;
                    operands.Push(value);
                    position += 4;
                    continue;
                }
                else if (b0 == 30)
                {
                    bool finished = false;
                    string text = "";
                    int index = position + 1;
                    for (; index < data.Length; index += 1)
                    {
                        for (int half = 0; half < 2; half += 1)
                        {
                            int nibble = half == 0 ? (((data[index] >> 4) & 15)) : (data[index] & 15);
                            if (nibble < 10 && nibble >= 0)
                            {
                                text += nibble.ToString();
                            }
                            else if (nibble == 10)
                            {
                                text += ".";
                            }
                            else if (nibble == 11)
                            {
                                text += "E";
                            }
                            else if (nibble == 12)
                            {
                                text += "E-";
                            }
                            else if (nibble == 14)
                            {
                                text += "-";
                            }
                            else if (nibble == 15)
                            {
                                finished = true;
                                break;
                            }
                        }
                        if (finished)
                        {
                            break;
                        }
                    }
                    // Text that does not parse, including an empty string, leaves the pushed value
                    // at 0.
                    value = 0.0;
                    Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                    operands.Push(value);
                    // position stops on the byte holding the terminating nibble, and the loop
                    // increment then steps past it. Without a terminator, decoding ends at the end
                    // of the data.
                    position = index;
                    continue;
                }
            }
        }
        /// <summary>
        /// Stores a Top DICT or FD dict operator's operands into the dict. Each case pops only what
        /// it uses. Stack.Pop throws InvalidOperationException when an operator arrives with an
        /// empty stack.
        /// </summary>
        void SetTopDictValue(DiskScope dict, Stack<double> operands, int op, int escapedOp)
        {
            switch (op)
            {
                case 0:
                    dict.firstContainer = (uint)PopOperand(operands);
                    break;
                case 1:
                    dict.activeAddress = (uint)PopOperand(operands);
                    break;
                case 2:
                    dict.currentNode = (uint)PopOperand(operands);
                    break;
                case 3:
                    dict.addressSet = (uint)PopOperand(operands);
                    break;
                case 4:
                    dict.queryHeader = (uint)PopOperand(operands);
                    break;
                case 5:
                    dict.nameSet = PopOperands(operands);
                    break;
                // Escaped operators use the second byte passed in as escapedOp. Codes without a
                // case leave their operands on the stack.
                case 12:
                    switch (escapedOp)
                    {
                        case 0:
                            dict.userDataDisposed = (uint)PopOperand(operands);
                            break;
                        case 1:
                            dict.addressMap = (PopOperand(operands) != 0 ? true : false);
                            break;
                        case 2:
                            dict.timer = PopOperand(operands);
                            break;
                        case 3:
                            dict.managerInstance = PopOperand(operands);
                            break;
                        case 4:
                            dict.previousContainer = PopOperand(operands);
                            break;
                        case 5:
                            dict.generatorCache = (int)PopOperand(operands);
                            break;
                        case 6:
                            dict.userDataID = (int)PopOperand(operands);
                            break;
                        case 7:
                            // The matrix is kept only when at least six operands were collected.
                            // In that case lockAvailable records that the font supplied its own
                            // matrix.
                            double[] matrix = PopOperands(operands);
                            if (matrix.Length >= 6)
                            {
                                dict.handler = new ProjectLayout(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                                dict.lockAvailable = true;
                            }
                            break;
                        case 8:
                            dict.outputLength = PopOperand(operands);
                            break;
                        case 20:
                            dict.versionToken = (int)PopOperand(operands);
                            break;
                        case 21:
                            dict.reasonInstance = (uint)PopOperand(operands);
                            break;
                        case 22:
                            operands.Clear();
                            break;
                        case 23:
                            operands.Clear();
                            break;
                        case 30:
                            // Operator 30 carries three operands, and they pop in reverse order of
                            // pushing. The last one pushed goes to childId and the first one
                            // pushed goes to userDataCount.
                            dict.childId = (int)PopOperand(operands);
                            dict.reasonHeader = (uint)PopOperand(operands);
                            dict.userDataCount = (uint)PopOperand(operands);
                            break;
                        case 31:
                            dict.variableInstance = (int)PopOperand(operands);
                            break;
                        case 32:
                            dict.log = (int)PopOperand(operands);
                            break;
                        case 33:
                            dict.rootUserData = (int)PopOperand(operands);
                            break;
                        case 34:
                            dict.timerID = (uint)PopOperand(operands);
                            break;
                        case 35:
                            operands.Clear();
                            break;
                        case 36:
                            dict.generatorCollection = (uint)PopOperand(operands);
                            break;
                        case 37:
                            dict.containerHandle = (uint)PopOperand(operands);
                            break;
                        case 38:
                            dict.currentLog = (uint)PopOperand(operands);
                            break;
                    }
                    break;
                case 13:
                    dict.valuesPosition = (uint)PopOperand(operands);
                    break;
                case 14:
                    operands.Clear();
                    break;
                case 15:
                    dict.colorMap = (uint)PopOperand(operands);
                    break;
                case 16:
                    dict.parentFont = (uint)PopOperand(operands);
                    break;
                case 17:
                    dict.colorSet = (uint)PopOperand(operands);
                    break;
                case 18:
                    // The operand pushed last is the Private DICT offset and the one before it is
                    // the size, so the offset is popped first.
                    dict.queryMap = (uint)PopOperand(operands);
                    dict.lastTimer = (uint)PopOperand(operands);
                    break;
            }
        }
        /// <summary>
        /// Stores a Private DICT operator's operands. op is shifted by 6, so case 13 handles
        /// operator 19, the Subrs offset that CopyAssembly adds to the private dict's start.
        /// Escaped operators are shifted by 9, so case 0 handles escape 9.
        /// </summary>
        void SetPrivateDictValue(AspectTree dict, Stack<double> operands, int op, int escapedOp)
        {
            switch (op - 6)
            {
                case 0:
                    dict.firstContainer = PopOperands(operands);
                    break;
                case 1:
                    dict.activeAddress = PopOperands(operands);
                    break;
                case 2:
                    dict.userDataDisposed = PopOperands(operands);
                    break;
                case 3:
                    dict.currentNode = PopOperands(operands);
                    break;
                case 4:
                    dict.timer = (int)PopOperand(operands);
                    break;
                case 5:
                    dict.managerInstance = (int)PopOperand(operands);
                    break;
                case 6:
                    switch (escapedOp - 9)
                    {
                        case 0:
                            dict.addressSet = PopOperand(operands);
                            break;
                        case 1:
                            dict.queryHeader = (int)PopOperand(operands);
                            break;
                        case 2:
                            dict.addressMap = (int)PopOperand(operands);
                            break;
                        case 3:
                            dict.previousContainer = PopOperands(operands);
                            break;
                        case 4:
                            dict.generatorCache = PopOperands(operands);
                            break;
                        case 5:
                            dict.userDataID = PopOperand(operands);
                            break;
                        case 8:
                            dict.lastColor = (int)PopOperand(operands);
                            break;
                        case 9:
                            dict.managerLength = PopOperand(operands);
                            break;
                        case 10:
                            dict.valuesPosition = (int)PopOperand(operands);
                            break;
                    }
                    break;
                case 13:
                    dict.nameSet = (uint)PopOperand(operands);
                    break;
                case 14:
                    dict.outputLength = (int)PopOperand(operands);
                    break;
                case 15:
                    dict.colorMap = (int)PopOperand(operands);
                    break;
            }
        }
        double PopOperand(Stack<double> operands)
        {
            return operands.Pop();
        }
        /// <summary>
        /// Empties the whole stack into an array, filling it from the end so the values keep their
        /// push order. Pushes of 1, 2 and 3 give [1, 2, 3].
        /// </summary>
        double[] PopOperands(Stack<double> operands)
        {
            double[] values = new double[operands.Count];
            for (int index = operands.Count - 1; index >= 0; index -= 1)
            {
                values[index] = operands.Pop();
            }
            return values;
        }
        /// <summary>
        /// Reads the FDSelect table at the current stream position. Format 0 has one byte per
        /// glyph. Format 3 lists ranges of a first glyph and a font dict number, and ends with a
        /// sentinel glyph. Any other format leaves every glyph on font dict 0.
        /// </summary>
        void ReadFontDictSelect(Stream stream)
        {
            fontDictSelect = new int[charStringsIndex.Count];
            int format = RegistryQueue.AddProcess(stream);
            if (format == 0)
            {
                for (int glyph = 0; glyph < fontDictSelect.Length; glyph += 1)
                {
                    fontDictSelect[glyph] = RegistryQueue.AddProcess(stream);
                }
            }
            else if (format == 3)
            {
                // Each range fills glyphs from its first glyph up to the next range's first glyph.
                // Ranges (0, fd 1) and (10, fd 0) followed by the sentinel 20 put glyphs 0 to 9 in
                // dict 1 and glyphs 10 to 19 in dict 0. Glyphs beyond the table are ignored.
                for (int rangeCount = RegistryQueue.SplitBookmark(stream, readBuffer), first = RegistryQueue.SplitBookmark(stream, readBuffer), range = 0; range < rangeCount; range += 1)
                {
                    int fontDictNumber = RegistryQueue.AddProcess(stream);
                    int next = RegistryQueue.SplitBookmark(stream, readBuffer);
                    for (int glyph = first; glyph < next && glyph < fontDictSelect.Length; glyph += 1)
                    {
                        fontDictSelect[glyph] = fontDictNumber;
                    }
                    first = next;
                }
            }
        }
        /// <summary>
        /// Builds the glyph-to-SID (or CID) table, sized to TestStream. Offsets above 2 are read
        /// from the stream, where glyph 0 is fixed at 0 and its entry is not stored. Offsets 0 to 2
        /// copy a predefined table from ConditionCollection instead.
        /// </summary>
        void ReadCharset(Stream stream, int offset, bool buildLookup)
        {
            int glyph = 0;
            charset = new ClientTree();
            if (offset > 2)
            {
                charset.firstContainer = (uint)RegistryQueue.AddProcess(stream);
                charset.activeAddress = new ushort[TestStream];
                charset.activeAddress[0] = (ushort)0;
                if ((int)charset.firstContainer == 0)
                {
                    glyph = 1;
                    // Format 0 stores one two-byte identifier for every glyph after glyph 0.
                    for (; glyph < TestStream; glyph += 1)
                    {
                        charset.activeAddress[glyph] = RegistryQueue.SplitBookmark(stream, readBuffer);
                    }
                }
                else if ((int)charset.firstContainer == 1 || (int)charset.firstContainer == 2)
                {
                    // Formats 1 and 2 list ranges of a first identifier and a count of extra
                    // glyphs, one byte in format 1 and two bytes in format 2. Each range covers
                    // left + 1 glyphs. A range of 100 with left 2 gives 100, 101 and 102.
                    glyph = 1;
                    while (glyph < TestStream)
                    {
                        ushort first = RegistryQueue.SplitBookmark(stream, readBuffer);
                        int left;
                        if ((int)charset.firstContainer == 2)
                        {
                            left = RegistryQueue.SplitBookmark(stream, readBuffer);
                        }
                        else
                        {
                            left = RegistryQueue.AddProcess(stream);
                        }
                        // Caps the range so the ushort identifier never passes 65535. A first
                        // value of 65530 with left 10 is cut to left 5.
                        if ((long)first > 65535L - (long)left)
                        {
                            left = 65535 - first;
                        }
                        for (int step = 0; glyph < TestStream && step <= left; step += 1, glyph += 1, first += (ushort)1)
                        {
                            charset.activeAddress[glyph] = first;
                        }
                    }
                }
            }
            else
            {
                charset = new ClientTree();
                charset.firstContainer = (uint)offset;
                charset.activeAddress = new ushort[TestStream];
                if (offset == 0)
                {
                    // Only as many entries as both the glyph count and the predefined table allow
                    // are copied. The rest stay 0.
                    Array.Copy(ConditionCollection.firstContainer, 0, charset.activeAddress, 0, Math.Min(TestStream, ConditionCollection.firstContainer.Length));
                }
                else if (offset == 1)
                {
                    Array.Copy(ConditionCollection.activeAddress, 0, charset.activeAddress, 0, Math.Min(TestStream, ConditionCollection.activeAddress.Length));
                }
                else if (offset == 2)
                {
                    Array.Copy(ConditionCollection.userDataDisposed, 0, charset.activeAddress, 0, Math.Min(TestStream, ConditionCollection.userDataDisposed.Length));
                }
            }
            if (buildLookup)
            {
                BuildGlyphLookup(charset);
            }
        }
        /// <summary>
        /// Builds the reverse table from identifier to glyph and records the largest identifier in
        /// currentNode. It walks the glyphs from last to first, so a duplicated identifier maps to
        /// its lowest glyph. The table [0, 5, 3] gives a size-6 lookup with 5→1 and 3→2, and a
        /// largest identifier of 5.
        /// </summary>
        void BuildGlyphLookup(ClientTree table)
        {
            ushort maxValue = 0;
            for (int glyph = 0; glyph < TestStream; glyph += 1)
            {
                if (table.activeAddress[glyph] > maxValue) maxValue = table.activeAddress[glyph];
            }
            table.userDataDisposed = new ushort[maxValue + 1];
            for (int glyph = TestStream - 1; glyph >= 0; glyph -= 1)
            {
                table.userDataDisposed[(int)(table.activeAddress[glyph])] = (ushort)glyph;
            }
            table.currentNode = maxValue;
        }
        /// <summary>
        /// Builds the code-to-glyph (addressSet) and code-to-SID (currentNode) tables for codes 0
        /// to 255. The charset must already be loaded, because glyphs are matched through its SIDs.
        /// </summary>
        void ReadEncoding(Stream stream, int offset)
        {
            int index = 0;
            fontEncoding = new FileInfo();
            fontEncoding.activeAddress = offset;
            if (offset > 1)
            {
                int code = 0;
                fontEncoding.firstContainer = (short)RegistryQueue.AddProcess(stream);
                int count = RegistryQueue.AddProcess(stream);
                fontEncoding.userDataDisposed = count;
                fontEncoding.addressSet = new ushort[256];
                fontEncoding.currentNode = new ushort[256];
                // The low seven bits give the format. The top bit, checked below, signals a
                // supplement list.
                int format = fontEncoding.firstContainer & 127;
                if (format == 0)
                {
                    // Format 0 assigns glyph i the i-th code read. Codes outside 0 to 255 and
                    // glyphs past the glyph count are read but not stored.
                    index = 1;
                    for (; index <= count; index += 1)
                    {
                        code = RegistryQueue.AddProcess(stream);
                        if (index < TestStream && code >= 0 && code < 256)
                        {
                            fontEncoding.addressSet[code] = (ushort)index;
                            fontEncoding.currentNode[code] = charset.activeAddress[index];
                        }
                    }
                }
                else if (format == 1)
                {
                    // Format 1 lists ranges of a first code and a count of extra codes, with
                    // glyphs numbered on from 1. Ranges (65, 2) and (97, 0) map glyphs 1 to 3 to
                    // codes 65 to 67 and glyph 4 to code 97. userDataDisposed ends as the longest
                    // range, 3 in that case.
                    int left = 0;
                    int firstGlyph = 1;
                    int glyph = 0;
                    fontEncoding.userDataDisposed = 0;
                    index = 0;
                    while (index < count)
                    {
                        code = RegistryQueue.AddProcess(stream);
                        left = RegistryQueue.AddProcess(stream);
                        left = left + 1;
                        if (left > fontEncoding.userDataDisposed)
                        {
                            fontEncoding.userDataDisposed = left;
                        }
                        glyph = firstGlyph;
                        for (; glyph < left + firstGlyph; glyph += 1, code += 1)
                        {
                            if (glyph < TestStream && code >= 0 && code < 256)
                            {
                                fontEncoding.addressSet[code] = (ushort)glyph;
                                fontEncoding.currentNode[code] = charset.activeAddress[glyph];
                            }
                        }
                        firstGlyph += left;
                        index += 1;
                    }
                    if (fontEncoding.userDataDisposed > 65535)
                    {
                        fontEncoding.userDataDisposed = 0;
                    }
                }
                // Supplements map extra codes to SIDs, and each code's glyph is the first glyph
                // whose charset SID matches. An out-of-range code is skipped only after both of
                // its fields are read, so the stream stays aligned.
                if ((uint)(fontEncoding.firstContainer & 128) > (uint)0)
                {
                    count = RegistryQueue.AddProcess(stream);
                    index = 0;
                    for (; index < count; index += 1)
                    {
                        code = RegistryQueue.AddProcess(stream);
                        ushort sid = RegistryQueue.SplitBookmark(stream, readBuffer);
                        if (code < 0 || code >= 256)
                        {
                            continue;
                        }
                        fontEncoding.currentNode[code] = sid;
                        for (int glyph = 0; glyph < TestStream; glyph += 1)
                        {
                            if (charset.activeAddress[glyph] == sid)
                            {
                                fontEncoding.addressSet[code] = (ushort)glyph;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Predefined encodings copy 256 SIDs from ConditionCollection and build the
                // charset's reverse lookup before the Publish calls. A zero result clears both the
                // glyph slot and the SID slot for that code. userDataDisposed ends as the highest
                // mapped code plus one, so if only code 65 maps it becomes 66.
                fontEncoding.currentNode = new ushort[256];
                fontEncoding.addressSet = new ushort[256];
                if (offset == 0)
                {
                    Array.Copy(ConditionCollection.currentNode, 0, fontEncoding.currentNode, 0, 256);
                }
                else if (offset == 1)
                {
                    Array.Copy(ConditionCollection.addressSet, 0, fontEncoding.currentNode, 0, 256);
                }
                fontEncoding.userDataDisposed = 0;
                BuildGlyphLookup(charset);
                index = 0;
                for (; index < 256; index += 1)
                {
                    ushort sid = fontEncoding.currentNode[index];
                    ushort glyph = (ushort)0;
                    if (sid > (uint)0)
                    {
                        glyph = charset.Publish(sid);
                    }
                    if (glyph > (uint)0)
                    {
                        fontEncoding.addressSet[index] = glyph;
                        fontEncoding.userDataDisposed = index + 1;
                    }
                    else
                    {
                        fontEncoding.addressSet[index] = (ushort)0;
                        fontEncoding.currentNode[index] = (ushort)0;
                    }
                }
            }
        }
        /// <summary>
        /// Hands the glyph outline request to a DatabaseEditor created over this font and returns
        /// its result.
        /// </summary>
        protected override DeploymentContext FormatMenu(int glyphIndex, double fontSize, AssistantSettings settings)
        {
            DatabaseEditor editor = new DatabaseEditor(this);
            DeploymentContext result = editor.OrderPackage(glyphIndex, settings);
            return result;
        }
        /// <summary>
        /// Returns the font dict number for a glyph. It falls back to 0 when the font has no
        /// FDSelect or the glyph lies beyond the table.
        /// </summary>
        internal int EditSelection(int glyphIndex)
        {
            int fontDictNumber = 0;
            if (fontDictSelect != null && glyphIndex < fontDictSelect.Length)
            {
                fontDictNumber = fontDictSelect[glyphIndex];
            }
            return fontDictNumber;
        }
        /// <summary>
        /// Returns the raw charstring bytes for a glyph, or null when the index lies outside the
        /// CharStrings INDEX.
        /// </summary>
        internal byte[] UpdateControl(int glyphIndex)
        {
            byte[] data = null;
            if (glyphIndex >= 0 && glyphIndex < charStringsIndex.Count)
            {
                data = charStringsIndex[glyphIndex];
            }
            return data;
        }
        /// <summary>
        /// Looks up a global subroutine. With applyBias, the bias depends on the subroutine count:
        /// 107 below 1240, 1131 below 33900, otherwise 32768. With 500 subroutines, index -107
        /// becomes entry 0. Out-of-range results and a missing INDEX return null.
        /// </summary>
        internal byte[] DeployDockingPane(int index, bool applyBias)
        {
            byte[] data = null;
            if (globalSubrsIndex != null)
            {
                if (applyBias)
                {
                    if (globalSubrsIndex.Count < 1240)
                    {
                        index += 107;
                    }
                    else
                    {
                        if (globalSubrsIndex.Count < 33900)
                        {
                            index += 1131;
                        }
                        else
                        {
                            index += 32768;
                        }
                    }
                }
                if (index >= 0 && index < globalSubrsIndex.Count)
                {
                    data = globalSubrsIndex[index];
                }
            }
            return data;
        }
        /// <summary>
        /// A non-negative fdIndex selects that font dict's local Subrs, and an index past the list
        /// falls back to dict 0. A negative fdIndex uses the Top-level Private DICT's Subrs. Both
        /// paths apply the same count-based bias as the global lookup and return null when nothing
        /// matches.
        /// </summary>
        public byte[] FormatDisk(int fdIndex, int index, bool applyBias)
        {
            byte[] data = null;
            if (fdIndex >= 0)
            {
                if (fdIndex >= fontDictSubrs.Count)
                {
                    fdIndex = 0;
                }
                List<byte[]> subrs = fdIndex < fontDictSubrs.Count ? fontDictSubrs[fdIndex] : null;
                if (subrs != null)
                {
                    if (applyBias)
                    {
                        if (subrs.Count < 1240)
                        {
                            index += 107;
                        }
                        else
                        {
                            if (subrs.Count < 33900)
                            {
                                index += 1131;
                            }
                            else
                            {
                                index += 32768;
                            }
                        }
                    }
                    if (index >= 0 && index < subrs.Count)
                    {
                        data = subrs[index];
                    }
                }
            }
            else
            {
                if (localSubrsIndex != null)
                {
                    if (applyBias)
                    {
                        if (localSubrsIndex.Count < 1240)
                        {
                            index += 107;
                        }
                        else
                        {
                            if (localSubrsIndex.Count < 33900)
                            {
                                index += 1131;
                            }
                            else
                            {
                                index += 32768;
                            }
                        }
                    }
                    if (index >= 0 && index < localSubrsIndex.Count)
                    {
                        data = localSubrsIndex[index];
                    }
                }
            }
            return data;
        }
        /// <summary>
        /// Resolves a glyph's name through its charset SID. SIDs up to 390 index the fixed table in
        /// ConditionCollection.queryHeader. Higher SIDs index the String INDEX after subtracting
        /// 391, so SID 395 reads string 4, decoded as UTF-8. Null is returned for unknown glyphs or
        /// strings.
        /// </summary>
        internal string BuildPlugin(ushort glyphIndex)
        {
            string name = null;
            if (charset.activeAddress == null || glyphIndex >= charset.activeAddress.Length)
            {
                return name;
            }
            ushort sid = charset.activeAddress[glyphIndex];
            if (sid > 390)
            {
                sid = (ushort)(sid - 391);
                if (sid < stringIndex.Count)
                {
                    name = System.Text.Encoding.UTF8.GetString(stringIndex[sid], 0, stringIndex[sid].Length);
                }
            }
            else
            {
                name = ConditionCollection.queryHeader[sid];
            }
            return name;
        }
        /// <summary>
        /// Maps a character code through the encoding table built by ReadEncoding. Codes outside 0
        /// to 255 give glyph 0.
        /// </summary>
        internal override int JoinRegistry(int code)
        {
            int glyph = 0;
            if (code >= 0 && code < 256)
            {
                glyph = fontEncoding.addressSet[code];
            }
            return glyph;
        }
        /// <summary>
        /// Linear search over all glyph names. It returns the first glyph whose name equals the
        /// argument, or -1 when none does.
        /// </summary>
        internal override int ReduceDockingPane(string name)
        {
            string glyphName = "";
            for (int glyph = 0; glyph < TestStream; glyph += 1)
            {
                glyphName = BuildPlugin((ushort)glyph);
                if (glyphName == name)
                {
                    return glyph;
                }
            }
            return -1;
        }
        /// <summary>
        /// Takes the SID for a code from the ConditionCollection.currentNode table, then returns
        /// the first glyph whose charset entry holds that SID. It returns -1 for codes outside 0 to
        /// 255 or when no glyph matches.
        /// </summary>
        internal int DisableDrive(int code)
        {
            if (charset.activeAddress != null && code >= 0 && code <= 255)
            {
                int sid = ConditionCollection.currentNode[code];
                for (int glyph = 0; glyph < TestStream && glyph < charset.activeAddress.Length; glyph += 1)
                {
                    if (charset.activeAddress[glyph] == sid)
                    {
                        return glyph;
                    }
                }
            }
            return -1;
        }
    }
}
