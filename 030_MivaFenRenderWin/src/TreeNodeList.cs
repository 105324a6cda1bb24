/*
 * Builds code-to-value lookup tables and resolves codes through them. A table is filled either
 * with an identity range (GetStandardTable) or by tokenizing a decoded CMap-style stream
 * (GetSubsetTable). Entries are added as range tokens through AddSimpleMapping and AddKerningPair,
 * then OptimizeTables must run to sort and merge them, because both lookup methods binary-search
 * the token list. Byte input is first split into codes by matching against the codespace-like
 * ranges in commandSerializers. A code is then resolved to one value or a list of values, falling
 * back to the context table when no token covers it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;



namespace MivaFen.Render.Win
{
	internal partial class TreeNodeList
	{
        private string _name;
        /// <summary>
        /// Fallback table: both lookup methods defer to it when their own search misses, and
        /// chained contexts are followed recursively.
        /// </summary>
        private TreeNodeList _context;
        /// <summary>
        /// Set from useFontSpecificEncoding in GetStandardTable and always true for tables built by
        /// GetSubsetTable; nothing in this class reads it.
        /// </summary>
        private bool _isVertical;
        /// <summary>
        /// Ranges consulted by GetMappedValues(byte[]...): each entry gives a byte length
        /// (ViewConfig) and an inclusive value range RegisterServer..RebuildDevice for codes of
        /// that length.
        /// </summary>
        private List<CommandSerializer> _commandSerializers;
        /// <summary>
        /// Range tokens; the lookups treat RegisterServer..PublishDialog as a token's inclusive
        /// code range, and they need the list sorted with no overlaps, which OptimizeTables
        /// provides.
        /// </summary>
        private List<DomainToken> _domainTokens;
        /// <summary>
        /// Side storage for indirect values: firstLock tokens index into it per code, and
        /// sessionCache tokens point at a count followed by that many values.
        /// </summary>
        private List<ushort> _mappings;

        // constructor
        internal TreeNodeList()
        {
            this._commandSerializers = new List<CommandSerializer>();
            this._domainTokens = new List<DomainToken>();
            this._mappings = new List<ushort>();
        }

        // internal properties
        internal string name 
        { 
            get { return _name; } 
            set { _name = value; } 
        }
        internal TreeNodeList context 
        { 
            get { return _context; } 
            set { _context = value; } 
        }
        internal bool isVertical 
        { 
            get { return _isVertical; } 
            set { _isVertical = value; }
        }

        internal List<CommandSerializer> commandSerializers { get { return _commandSerializers; } }
        internal List<DomainToken> domainTokens { get { return _domainTokens; } }
        internal List<ushort> mappings { get { return _mappings; } }

        // private methods
        private bool AddCustomMapping(ushort mapping)
        {
            // The cap keeps every index in the list within ushort range, since indexes are later
            // stored in the ushort InsertMenuItem.
            if(this.mappings.Count >= 65536){ return false; };
            this.mappings.Add(mapping);
            return true;
        }
        /// <summary>
        /// Stores one token covering first..second, where RebuildDevice holds the width and
        /// InsertMenuItem the value for first. A reversed pair (first &gt; second) is dropped
        /// silently.
        /// </summary>
        internal void AddKerningPair(ushort first, ushort second, ConfigAttribute action, ushort mapping)
        {
            if(first > second) { return; };
            // A single token may span at most 16383 codes past its start; wider ranges are split
            // below.
            if(second - first <= 16383)
            {
                DomainToken domainToken = new DomainToken();
                domainToken.RegisterServer = first;
                domainToken.RebuildDevice = (ushort)(second - first);
                domainToken.ClearCommand = action;
                domainToken.InsertMenuItem = mapping;
                this.domainTokens.Add(domainToken);
            }
            else
            {
                // Splits off a piece that is 16383 codes wide and recurses on the rest, advancing
                // the mapping by 16383 so offsets stay aligned with first. For example, (0, 40000,
                // m) becomes (0, 16383, m) and (16383, 40000, m+16383), and the second part splits
                // again. A split only happens when second - first > 16383, so the cast of first +
                // 16383 cannot wrap.
                AddKerningPair(first,(ushort)(first + 16383),action,mapping);
                AddKerningPair((ushort)(first + 16383),second,action,(ushort)(mapping + 16383));
                return;
            };
        }

        // internal methods
        internal void AddSimpleMapping(ushort fromCode, ushort toCode, ushort mapping)
        {
            ushort fromCodeTemp = fromCode;
            ushort toCodeTemp   = toCode;
            // A single code (toCode equals fromCode) is stored as nextPropStore and a range as
            // currentNames. OptimizeTables treats the two kinds differently when it merges tokens.
            ConfigAttribute action = (toCode - fromCode) == 0 ? ConfigAttribute.nextPropStore : ConfigAttribute.currentNames;
            AddKerningPair(fromCodeTemp, toCodeTemp,action, mapping);
        }
        /// <summary>
        /// Sorts the tokens and compacts them in place, with i as the write index and j as the read
        /// index. Each token j is either merged into token i or copied to slot ++i. The tail past i
        /// is removed at the end. It must run after all tokens are added and before any lookup,
        /// since both lookups depend on the sorted order.
        /// </summary>
        internal void OptimizeTables()
        {
            int i, j;
            DomainToken nextDomainToken;

            // Zero or one token is already sorted and has nothing to merge.
            if (this.domainTokens.Count <= 1) { return; };

            // Orders the tokens by the DomainToken.ExtractTeltanex comparison, so the merging and
            // the binary searches below see them in that order.
            this.domainTokens.Sort(DomainToken.ExtractTeltanex);

            i = 0;
            j = 1;
            nextDomainToken = this.domainTokens[j];

            for (; j < this.domainTokens.Count; j++)
            {
                if (nextDomainToken.ClearCommand == ConfigAttribute.sessionCache)
                {
                    this.domainTokens[++i] = this.domainTokens[j];
                    continue;
                }
                // Token j's range doesn't start directly after token i's range, so the two can't
                // be merged.
                if (this.domainTokens[i].PublishDialog + 1 != this.domainTokens[j].RegisterServer)
                {
                    this.domainTokens[++i] = this.domainTokens[j];
                    continue;
                }
                // The ranges are contiguous, but the value for j's first code doesn't continue i's
                // values. Such tokens can only be joined through indirection in mappings.
                if ((this.domainTokens[i].PublishDialog - this.domainTokens[i].RegisterServer + this.domainTokens[i].InsertMenuItem + 1) != this.domainTokens[j].InsertMenuItem)
                {
                    if ((this.domainTokens[i].ClearCommand == ConfigAttribute.nextPropStore) && (this.domainTokens[j].ClearCommand == ConfigAttribute.nextPropStore))
                    {
                        // Two contiguous single codes with unrelated values become one firstLock
                        // token: both values are appended to mappings and the token points at the
                        // first of them. For example, code 65→3 and code 66→9 append [3, 9], and a
                        // lookup of 66 reads mappings[index + 1] = 9.
                        if (this.AddCustomMapping(this.domainTokens[i].InsertMenuItem) & this.AddCustomMapping(this.domainTokens[j].InsertMenuItem))
                        {
                            this.domainTokens[i].ClearCommand = ConfigAttribute.firstLock;
                            this.domainTokens[i].RebuildDevice = (ushort)(this.domainTokens[j].PublishDialog - this.domainTokens[i].RegisterServer);
                            // Count - 2 is the index of the first of the two values just appended.
                            this.domainTokens[i].InsertMenuItem = (ushort)(this.mappings.Count - 2);
                            continue;
                        }
                        this.domainTokens[++i] = this.domainTokens[j];
                        continue;
                    }
                    if ((this.domainTokens[i].ClearCommand == ConfigAttribute.firstLock)
                        && (this.domainTokens[j].ClearCommand == ConfigAttribute.nextPropStore)
                        && ((this.domainTokens[j].PublishDialog - this.domainTokens[i].RegisterServer) <= 16383))
                    {
                        if (!AddCustomMapping(this.domainTokens[j].InsertMenuItem))
                        {
                            this.domainTokens[i].RebuildDevice = (ushort)(this.domainTokens[j].PublishDialog - this.domainTokens[i].RegisterServer);
                            continue;
                        }
                        this.domainTokens[++i] = this.domainTokens[j];
                        continue;
                    }
                    this.domainTokens[++i] = this.domainTokens[j];
                    continue;
                }
                // The ranges are contiguous and the values continue each other, so a single or
                // range token i simply grows to cover j as a currentNames range. The merged token
                // still stays within 16383 codes past its start.
                if (((this.domainTokens[i].ClearCommand == ConfigAttribute.nextPropStore) || (this.domainTokens[i].ClearCommand == ConfigAttribute.currentNames))
                    && ((this.domainTokens[j].PublishDialog - this.domainTokens[i].RegisterServer) <= 16383))
                {
                    this.domainTokens[i].ClearCommand = ConfigAttribute.currentNames;
                    this.domainTokens[i].RebuildDevice = (ushort)(this.domainTokens[j].PublishDialog - this.domainTokens[i].RegisterServer);
                    continue;
                }
                if ((this.domainTokens[i].ClearCommand == ConfigAttribute.firstLock)
                    && (this.domainTokens[j].ClearCommand == ConfigAttribute.nextPropStore)
                    && ((this.domainTokens[j].PublishDialog - this.domainTokens[i].RegisterServer) <= 16383))
                {
                    if (AddCustomMapping(this.domainTokens[j].InsertMenuItem))
                    {
                        this.domainTokens[i].RebuildDevice = (ushort)(this.domainTokens[j].PublishDialog - this.domainTokens[i].RegisterServer);
                        continue;
                    }
                    this.domainTokens[++i] = this.domainTokens[j];
                    continue;
                }
                if ((this.domainTokens[i].ClearCommand == ConfigAttribute.firstLock)
                    && (this.domainTokens[j].ClearCommand == ConfigAttribute.currentNames))
                {
                    this.domainTokens[++i] = this.domainTokens[j];
                    continue;
                }
                this.domainTokens[++i] = this.domainTokens[j];
            }

            // Drops the slots past the write index; those entries have been merged or copied
            // earlier in the list.
            this.domainTokens.RemoveRange(i + 1, this.domainTokens.Count - i - 1);
            return;
        }
        /// <summary>
        /// Reads up to 4 bytes from startIndex as a big-endian number. After each byte it looks for
        /// a commandSerializers entry with that byte length whose range holds the number. For
        /// example, bytes 0x01 0x02 give 1 after one byte, checked against 1-byte entries, then 258
        /// after two bytes, checked against 2-byte entries. The first match returns the number and
        /// sets mappedCount to the bytes used.
        /// </summary>
        internal int GetMappedValues(byte[] bytes, int startIndex, out int mappedCount)
        {
            int tempValue = 0;

            // If startIndex is at or past the end of the array, no bytes are read and the no-match
            // result below is returned.
            for (int i = 0; i < Math.Min(bytes.Length - startIndex, 4); i++)
            {
                int j;
                tempValue <<= 8;
                tempValue |= bytes[i + startIndex];

                for (j = 0; j < this.commandSerializers.Count; j++)
                {
                    if (this.commandSerializers[j].ViewConfig != (i + 1)) { continue; };
                    if (tempValue >= this.commandSerializers[j].RegisterServer)
                    {
                        if (tempValue <= this.commandSerializers[j].RebuildDevice)
                        {
                            mappedCount = i + 1;
                            return tempValue;
                        }
                    }
                }
            }

            // On no match it reports one byte used and returns 0, so a caller that moves ahead by
            // mappedCount always makes progress.
            mappedCount = 1;

            return 0;
        }
        /// <summary>
        /// Binary search over the sorted tokens for the one whose range holds firstCode. The result
        /// is the code's offset in the range added to InsertMenuItem. For example, code 20000 in a
        /// token starting at 16383 with InsertMenuItem 16383 gives 20000 - 16383 + 16383 = 20000.
        /// </summary>
        internal int GetMappedGlyph(int firstCode)
        {
            int imin = 0, imax = this.domainTokens.Count - 1, imid;
            int tempCode;

            while (imin <= imax)
            {
                imid = (imin + imax) >> 1;
                if (firstCode < this.domainTokens[imid].RegisterServer) { imax = imid - 1; continue; }
                if (firstCode > this.domainTokens[imid].PublishDialog) { imin = imid + 1; continue; }

                tempCode = firstCode - this.domainTokens[imid].RegisterServer + this.domainTokens[imid].InsertMenuItem;

                switch (this.domainTokens[imid].ClearCommand)
                {
                    // A firstLock token's offset is an index into mappings rather than the value
                    // itself.
                    case ConfigAttribute.firstLock: return this.mappings[tempCode];
                    // sessionCache tokens carry a value list, which this single-value lookup
                    // reports as -1; GetMappedValues(int, int[]) returns the list.
                    case ConfigAttribute.sessionCache: return -1;
                    default: return tempCode;
                }
            }

            // Returns -1 only when neither this table nor any context in the chain covers the
            // code.
            if (this.context != null) { return context.GetMappedGlyph(firstCode); };

            return -1;
        }
        /// <summary>
        /// Same search as GetMappedGlyph, but the results go into mappedValues and the number
        /// written is returned (0 when nothing matches). The caller must give an array large enough
        /// for the longest list.
        /// </summary>
        internal int GetMappedValues(int firstCode, int[] mappedValues)
        {
            int i;
            int tempCode;
            int startIndex;
            int imin = 0, imax = this.domainTokens.Count - 1, imid;

            while (imin <= imax)
            {
                imid = (imin + imax) >> 1;
                if (firstCode < this.domainTokens[imid].RegisterServer) { imax = imid - 1; continue; }
                if (firstCode > this.domainTokens[imid].PublishDialog) { imin = imid + 1; continue; }

                tempCode = firstCode - this.domainTokens[imid].RegisterServer + this.domainTokens[imid].InsertMenuItem;

                switch (this.domainTokens[imid].ClearCommand)
                {
                    case ConfigAttribute.firstLock: mappedValues[0] = this.mappings[tempCode]; return 1;
                    case ConfigAttribute.sessionCache:
                        // For sessionCache, InsertMenuItem points at a count in mappings, and that
                        // many values follow directly after it.
                        startIndex = this.domainTokens[imid].InsertMenuItem;
                        for (i = 0; i < this.mappings[startIndex]; i++) { mappedValues[i] = this.mappings[startIndex + i + 1]; }
                        return this.mappings[startIndex];
                    default: mappedValues[0] = tempCode; return 1;
                }
            }

            if (this.context != null) { return this.context.GetMappedValues(firstCode, mappedValues); };

            return 0;
        }


        // static methods

        internal static TreeNodeList GetStandardTable(bool useFontSpecificEncoding, int encoding)
        {
            TreeNodeList standardTable = new TreeNodeList();
            standardTable.name = IconProvider.ShowSelection(44662) + (useFontSpecificEncoding ? IconProvider.ShowSelection(30473) : IconProvider.ShowSelection(30515));
            standardTable.isVertical = useFontSpecificEncoding;

            standardTable.commandSerializers.Add(new CommandSerializer((ushort)encoding, 0, 65535));
            // Spans the whole 0..65535 range, which AddKerningPair splits into pieces of at most
            // 16383 codes. OptimizeTables then tries to merge the pieces.
            standardTable.AddSimpleMapping(0, 65535, 0);
            standardTable.OptimizeTables();
            return standardTable;
        }
        /// <summary>
        /// Tokenizes the decoded stream and tracks which section it is in, using the keyword tokens
        /// compared below. Section tokens go into tempValues in pairs: a value, then that token's
        /// byte length. When enough pairs have been collected, a codespace entry or a mapping token
        /// is added, and counter is reset.
        /// </summary>
        internal static TreeNodeList GetSubsetTable(PdfCosStream toUnicodeCMapStream)
        {
            TreeNodeList cmap = new TreeNodeList();

            cmap.isVertical = true;

            // Token buffer filled by the tokenizer; the tokenizer returns the number of bytes
            // used.
            byte[] fileContents = new byte[16384];

            bool inBfChar = false;
            bool inBfRange = false;
            bool inCodespaceRange = false;

            PdfBlockStream toUnicodeCMapFileStream = toUnicodeCMapStream.DecodedStream as PdfBlockStream;

            bool endOfFile = false;
            int usedBytesCount = 0;
            int counter = 0;
            // counter goes up to at most 6 here, so only the first slots are used.
            ushort[] tempValues = new ushort[128];
            ProjectTree toUnicodeCMapFileStreamtokenizer = new ProjectTree(toUnicodeCMapFileStream);

            Options tokenType = Options.idPosition;

            while (!endOfFile)
            {
                usedBytesCount = toUnicodeCMapFileStreamtokenizer.PrintControl(fileContents, out tokenType);

                // A negative length or the idPosition token type ends parsing.
                if (usedBytesCount < 0 || tokenType == Options.idPosition)
                {
                    endOfFile = true;
                    break;
                }

                string keyword = System.Text.Encoding.UTF8.GetString(fileContents, 0, usedBytesCount).Trim();

                if (keyword == IconProvider.ShowSelection(44681))
                {
                    inCodespaceRange = true;
                    counter = 0;
                    continue;
                }

                if (keyword == IconProvider.ShowSelection(44720))
                {
                    inCodespaceRange = false;
                    continue;
                }

                if (keyword == IconProvider.ShowSelection(44755))
                {
                    inBfChar = true;
                    counter = 0;
                    continue;
                }

                if (keyword == IconProvider.ShowSelection(44780))
                {
                    inBfRange = true;
                    counter = 0;
                    continue;
                }

                if (keyword == IconProvider.ShowSelection(44807))
                {
                    inBfChar = false;
                    continue;
                }

                if (keyword == IconProvider.ShowSelection(44828))
                {
                    inBfRange = false;
                    continue;
                }

                // Two tokens make one codespace entry. tempValues[1] is the byte length of the
                // first token, and tempValues[0] and tempValues[2] are the two values read.
                if (inCodespaceRange)
                {
                    tempValues[counter++] = GetMappedValue(fileContents, usedBytesCount);
                    tempValues[counter++] = (ushort)usedBytesCount;
                   
                    if (counter == 4) //4 values have been read
                    {
                        cmap.commandSerializers.Add(new CommandSerializer(tempValues[1], tempValues[0], tempValues[2]));
                        counter = 0;
                    }
                    continue;
                }
                if (inBfChar || inBfRange)
                {
                    // outputMap tokens are read as raw 1- or 2-byte big-endian values; any other
                    // token is read as decimal digits.
                    if (tokenType == Options.outputMap)
                    {
                        tempValues[counter++] = GetMappedValue(fileContents, usedBytesCount);
                    }
                    else
                    {
                        tempValues[counter++] = (ushort)GetNumericalValue(fileContents, usedBytesCount);
                    }
                    tempValues[counter++] = (ushort)usedBytesCount;

                    // In the bfchar section, one source/target pair maps a single code to one
                    // value.
                    if (counter == 4) //4 values - FromCode, FromCodeLen, ToCode, ToCodeLen
                    {
                        if (inBfChar)
                        {
                            cmap.AddKerningPair(tempValues[0], tempValues[0], ConfigAttribute.nextPropStore, tempValues[2]);
                            counter = 0;
                        }
                        else if (!inBfRange)
                        {
                            counter = 0;
                        }
                    }
                    // In the bfrange section, three tokens (start, end, first value) make one
                    // currentNames range. A reset here also clears any leftover partial entry.
                    if (counter == 6) // we need 3 values to read an entry in the bfrange dictionary: FromCode, ToCode, ToCharCode
                    {
                        if (inBfRange)
                        {
                            cmap.AddKerningPair(tempValues[0], tempValues[2], ConfigAttribute.currentNames, tempValues[4]);
                        }
                        counter = 0;
                    }
                }
            }


            // Sorts and merges the collected tokens so the binary-search lookups work on this
            // table.
            cmap.OptimizeTables();
            return cmap;
        }

        /// <summary>
        /// Skips leading spaces, tabs, CR and LF, then copies bytes until the next whitespace, end
        /// of stream, or a full buffer, and returns the number of bytes copied. The whitespace that
        /// ends the token is read and dropped.
        /// </summary>
        private static int SkipWhiteSpaces(Stream inputStream, byte[] bytes)
        {
            const int WhiteSpace = 32;
            const int NewLine = 10;
            const int NewLineReturn = 13;
            const int HorizontalTab = 9;

            int count = 0;
            int resultValue = 0;
            bool nonWhiteSpaceRead = false;

            while (count < bytes.Length)
            {
                resultValue = inputStream.ReadByte();

                if (resultValue == -1) { break; }
                if (resultValue == WhiteSpace || resultValue == NewLine || resultValue == NewLineReturn || resultValue == HorizontalTab)
                {
                    if (nonWhiteSpaceRead) { break; }
                    continue;
                }
                bytes[count++] = (byte)resultValue;
                nonWhiteSpaceRead = true;
            }
            return count;
        }

        /// <summary>
        /// Lengths other than 1 or 2 give 0. For example, bytes 0x12 0x34 give 256 * 0x12 + 0x34 =
        /// 4660.
        /// </summary>
        private static ushort GetMappedValue(byte[] token, int usedLength)
        {
            ushort cmapValue = 0;
            if (usedLength == 1)
            {
                cmapValue = token[0];
            }
            else if (usedLength == 2)
            {
                cmapValue = (ushort)(256 * token[0] + token[1]);
            }
            return cmapValue;
        }
        /// <summary>
        /// Parses ASCII decimal digits from right to left, so "123" gives 3*1 + 2*10 + 1*100 = 123.
        /// Bytes that are not digits are not checked, and an empty token gives 0.
        /// </summary>
        private static int GetNumericalValue(byte[] token, int usedLength)
        {
            int resultValue = 0;
            int multiplier = 1;

            for (int i = usedLength - 1; i >= 0; i--)
            {
                // the current element is a digit between 0 and 9, i.e: 0 is 48, 9 is 57 in ASCII
                resultValue += (token[i] - 48) * multiplier;
                multiplier *= 10;
            }
            return resultValue;
        }
        /// <summary>
        /// Picks a builder by checking the name's length, then one character at a known position,
        /// and then comparing the full name. Several names lead to the same builder. A null or
        /// unknown name falls through to NotSupportedException.
        /// </summary>
        internal static TreeNodeList CreateMap(string encodingName)
        {
            if (encodingName != null)
            {
                switch (encodingName.Length)
                {
                    case 15:
                        switch (encodingName[4])
                        {
                            case 'C':
                                if (encodingName == IconProvider.ShowSelection(44851)) { return DisposeControl(); }
                                break;
                            case 'J':
                                if (encodingName == IconProvider.ShowSelection(44882)) { return NavigateWindow(); }
                                break;
                            case 'b':
                                if (encodingName == IconProvider.ShowSelection(41483)) { return RebuildDialog(); }
                                break;
                        }
                        break;
                    case 18:
                        switch (encodingName[7])
                        {
                            case 'J':
                                if (encodingName == IconProvider.ShowSelection(41514) || encodingName == IconProvider.ShowSelection(41551)) { return SortMethod(); }
                                break;
                            case 'K':
                                if (encodingName == IconProvider.ShowSelection(41588)) { return FindDeployment(); }
                                break;
                        }
                        break;
                    case 12:
                        switch (encodingName[4])
                        {
                            case 'm':
                                if (encodingName == IconProvider.ShowSelection(45013)) { return OpenDrive(); }
                                break;
                            case 'p':
                                if (encodingName == IconProvider.ShowSelection(44988)) { return ListStub(); }
                                break;
                            case 's':
                                if (encodingName == IconProvider.ShowSelection(44938) || encodingName == IconProvider.ShowSelection(44963)) { return CopyProcess(); }
                                break;
                            case 'v':
                                if (encodingName == IconProvider.ShowSelection(44913)) { return JoinAddin(); }
                                break;
                        }
                        break;
                    case 13:
                        switch (encodingName[4])
                        {
                            case 'G':
                                if (encodingName == IconProvider.ShowSelection(45065)) { return ExitContext(); }
                                if (encodingName == IconProvider.ShowSelection(45092)) { return ExitServer(); }
                                break;
                            case 'K':
                                if (encodingName == IconProvider.ShowSelection(45119)) { return EditTemplate(); }
                                break;
                            case 's':
                                if (encodingName == IconProvider.ShowSelection(45038)) { return ExtractBitmap(); }
                                break;
                        }
                        break;
                    case 14:
                        switch (encodingName[4])
                        {
                            case 'C':
                                if (encodingName == IconProvider.ShowSelection(45146)) { return CheckAssembly(); }
                                break;
                            case 'G':
                                if (encodingName == IconProvider.ShowSelection(45175)) { return ExitDisk(); }
                                break;
                            case 'J':
                                if (encodingName == IconProvider.ShowSelection(45204)) { return NavigateWindow(); }
                                if (encodingName == IconProvider.ShowSelection(45233)) { return NavigateBookmark(); }
                                break;
                            case 'K':
                                if (encodingName == IconProvider.ShowSelection(45262)) { return RegisterCondition(); }
                                break;
                        }
                        break;
                    case 10:
                        switch (encodingName[1])
                        {
                            case 'G':
                                if (encodingName == IconProvider.ShowSelection(41293)) { return ListPath(); }
                                break;
                            case 'K':
                                if (encodingName == IconProvider.ShowSelection(45291)) { return LoadConnection(); }
                                break;
                        }
                        break;
                    case 8:
                        switch (encodingName[7])
                        {
                            case 'H':
                                if (encodingName == IconProvider.ShowSelection(45335)) { return CopyAddin(); }
                                break;
                            case 'V':
                                if (encodingName == IconProvider.ShowSelection(45352)) { return CopyAddin(); }
                                break;
                        }
                        break;
                    case 16:
                        if (encodingName == IconProvider.ShowSelection(41450)) { return FreePage(); }
                        break;
                    case 11:
                        if (encodingName == IconProvider.ShowSelection(45312)) { return ListPath(); }
                        break;
                    case 17:
                        if (encodingName == IconProvider.ShowSelection(45369)) { return CheckPlugin(); }
                        break;
                }
            }

            // Reached for null, for any length not listed, and for any name that fails the full
            // comparison.
            throw new NotSupportedException();
        }
    }
}
