/*
 * Maps multi-byte character codes from a byte string to integer values through sorted code ranges,
 * in the manner of a PDF CMap. Codes are first measured against the code-space ranges by
 * CodeSpaceRangeTest, then resolved by Lookup through a binary search over _bfRanges. Entries come
 * from AddRange, called by Identity, by Convert (which parses a stream's keyword and value tokens)
 * or by the predefined builders that Predefined selects. Optimize must run after the last AddRange
 * and before any Lookup, because it sorts the ranges, merges neighbours and may move values into
 * the shared _xcountList that Lookup indexes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
    internal partial class ActivatorConverter
    {
        #region Constructor

        /// <summary>
        /// Starts with empty code-space, range and value lists; the name and fallback map stay null
        /// until set.
        /// </summary>
        internal ActivatorConverter()
        {
            _codeSpaceRanges = new List<ControlContext>();
            _bfRanges = new List<SelectionEditor>();
            _xcountList = new List<ushort>();
        }

        #endregion

        #region Properties

        internal string CMapName
        {
            get { return _cMapName; }
            set { _cMapName = value; }
        }

        /// <summary>
        /// Second map consulted by both Lookup overloads when a code falls in none of this map's
        /// ranges; it may itself have a fallback, so lookups chain until one is null.
        /// </summary>
        internal ActivatorConverter NotFoundUnicodeUCMap
        {
            get { return _notFoundUnicodeUCMap; }
            set { _notFoundUnicodeUCMap = value; }
        }

        internal bool NcMap
        {
            get { return _ncMap; }
            set { _ncMap = value; }
        }

        internal List<ControlContext> CodeSpaceRanges
        {
            get { return _codeSpaceRanges; }
        }

        internal List<SelectionEditor> BfRanges
        {
            get { return _bfRanges; }
        }

        internal List<ushort> XcountList
        {
            get { return _xcountList; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends one value to the shared list that sessionToken ranges index into. The cap of
        /// 65536 entries keeps every index representable in the ushort ResolveAddin; returns false,
        /// appending nothing, once the cap is reached.
        /// </summary>
        private bool AddXByte(ushort value)
        {
            if (_xcountList.Count >= 65536)
                return false;
            _xcountList.Add(value);
            return true;
        }

        /// <summary>
        /// Stores start, span (end - start) and the value offset of the first code. Reversed bounds
        /// are ignored without error.
        /// </summary>
        internal void AddRange(ushort start, ushort end, ConnectionEventArgs type, ushort xOffset)
        {
            if (start > end)
                return;
            // Spans over 16383 are split recursively into chunks, and the second part's offset
            // advances by the same 16383 so codes further on still map to their values.
            if (end - start > 16383)
            {
                AddRange(start, (ushort)(start + 16383), type, xOffset);
                AddRange((ushort)(start + 16383), end, type, (ushort)(xOffset + 16383));
                return;
            }
            SelectionEditor r = new SelectionEditor();
            r.SaveWindow = start;
            r.BuildComponent = (ushort)(end - start);
            r.InsertStore = type;
            r.ResolveAddin = xOffset;
            _bfRanges.Add(r);
        }

        /// <summary>
        /// A range covering more than one code is stored as logToken, otherwise as SingleMapping;
        /// for example (0x20, 0x7E, 1) gives a logToken range, while (0x41, 0x41, 7) gives a single
        /// entry that Optimize may later merge.
        /// </summary>
        internal void AddRange(ushort start, ushort end, ushort xStart)
        {
            this.AddRange(start, end, end - start != 0 ? ConnectionEventArgs.logToken : SingleMapping, xStart);
        }

        /// <summary>
        /// Compacts _bfRanges in place: iX marks the last kept entry, and each later entry is
        /// either folded into it (followed by continue) or copied to the next slot at ++iX. The
        /// trailing RemoveRange then drops the unused tail. Zero or one range needs no work.
        /// </summary>
        internal void Optimize()
        {
            if (_bfRanges.Count <= 1)
                return;
            // The comparison has to order ranges by starting code, because both Lookup overloads
            // binary-search on SaveWindow and DeployIcon.
            _bfRanges.Sort(SelectionEditor.PublishMenuItem);
            int iX = 0;
            for (int i = 1; i < _bfRanges.Count; i++)
            {
                SelectionEditor nextRange = _bfRanges[i];
                // colorDisposed entries are never merged with a neighbour and always keep their
                // own slot.
                if (nextRange.InsertStore == ConnectionEventArgs.colorDisposed)
                    _bfRanges[++iX] = _bfRanges[i];
                else if (_bfRanges[iX].DeployIcon + 1 == _bfRanges[i].SaveWindow)
                {
                    // True when the next range's offset continues where the kept one's ends. For
                    // example, a kept [0x41..0x42] with offset 5 covers values 5 and 6, so a next
                    // range starting at 0x43 continues only if its offset is 7.
                    if (_bfRanges[iX].DeployIcon - _bfRanges[iX].SaveWindow + _bfRanges[iX].ResolveAddin + 1 == _bfRanges[i].ResolveAddin)
                    {
                        // Single or linear entries with continuing offsets become one linear
                        // range, provided the combined span stays within the 16383 limit that
                        // AddRange also keeps.
                        if (_bfRanges[iX].InsertStore == SingleMapping || _bfRanges[iX].InsertStore == ConnectionEventArgs.logToken)
                        {
                            if (_bfRanges[i].DeployIcon - _bfRanges[iX].SaveWindow <= 16383)
                            {
                                _bfRanges[iX].InsertStore = ConnectionEventArgs.logToken;
                                _bfRanges[iX].BuildComponent = (ushort)(_bfRanges[i].DeployIcon - _bfRanges[iX].SaveWindow);
                                continue;
                            }
                        }
                        // An indexed (sessionToken) range absorbs an adjacent single code by
                        // appending that code's value to _xcountList; if the list is full, the
                        // single entry is kept on its own instead.
                        if (_bfRanges[iX].InsertStore == ConnectionEventArgs.sessionToken && _bfRanges[i].InsertStore == SingleMapping)
                        {
                            if (_bfRanges[i].DeployIcon - _bfRanges[iX].SaveWindow <= 16383)
                            {
                                if (AddXByte(_bfRanges[i].ResolveAddin))
                                    _bfRanges[iX].BuildComponent = (ushort)(_bfRanges[i].DeployIcon - _bfRanges[iX].SaveWindow);
                                else
                                    _bfRanges[++iX] = _bfRanges[i];
                                continue;
                            }
                        }
                        if (_bfRanges[iX].InsertStore == ConnectionEventArgs.sessionToken && _bfRanges[i].InsertStore == ConnectionEventArgs.logToken)
                        {
                            _bfRanges[++iX] = _bfRanges[i];
                            continue;
                        }
                        _bfRanges[++iX] = _bfRanges[i];
                    }
                    else
                    {
                        // Adjacent singles whose values do not continue. The non-short-circuit |
                        // makes both AddXByte calls run, so both values are appended whenever
                        // there is room.
                        if (_bfRanges[iX].InsertStore == SingleMapping && _bfRanges[i].InsertStore == SingleMapping)
                        {
                            if ((AddXByte(_bfRanges[iX].ResolveAddin) | AddXByte(_bfRanges[i].ResolveAddin)) == false)
                            {
                                _bfRanges[iX].InsertStore = ConnectionEventArgs.sessionToken;
                                _bfRanges[iX].BuildComponent = (ushort)(_bfRanges[i].DeployIcon - _bfRanges[iX].SaveWindow);
                                // Points the merged range at the first of the two values just
                                // appended, which sit at Count - 2 and Count - 1.
                                _bfRanges[iX].ResolveAddin = (ushort)(_xcountList.Count - 2);
                                continue;
                            }
                            _bfRanges[++iX] = _bfRanges[i];
                            continue;
                        }
                        if (_bfRanges[iX].InsertStore == ConnectionEventArgs.sessionToken
                            && _bfRanges[i].InsertStore == SingleMapping
                            && _bfRanges[i].DeployIcon - _bfRanges[iX].SaveWindow <= 16383
                            && AddXByte(_bfRanges[i].ResolveAddin) == false)
                        {
                            _bfRanges[iX].BuildComponent = (ushort)(_bfRanges[i].DeployIcon - _bfRanges[iX].SaveWindow);
                            continue;
                        }
                        _bfRanges[++iX] = _bfRanges[i];
                    }
                }
                else
                    _bfRanges[++iX] = _bfRanges[i];
            }
            // Removes the slots beyond iX that merged entries left behind; for example, 10 ranges
            // compacted to 4 keep indexes 0 to 3.
            _bfRanges.RemoveRange(iX + 1, _bfRanges.Count - iX - 1);
        }

        /// <summary>
        /// Reads big-endian up to four bytes from offset, growing the code one byte at a time.
        /// After each byte it accepts the first code-space range whose byte count equals the bytes
        /// read so far and whose bounds hold the value. For example, bytes 0x81 0x40 fail every
        /// one-byte range, then 0x8140 matches a two-byte range 0x8140..0x9FFC, giving
        /// charCodeLength 2. With no match it returns 0 and a length of 1, so callers can still
        /// advance.
        /// </summary>
        internal int CodeSpaceRangeTest(byte[] src, int offset, out int charCodeLength)
        {
            int result = 0;
            int length = Math.Min(src.Length - offset, 4);
            for (int byteIndex = 0; byteIndex < length; byteIndex++)
            {
                result = (result << 8) | src[byteIndex + offset];
                for (int rangeIndex = 0; rangeIndex < _codeSpaceRanges.Count; rangeIndex++)
                {
                    if (_codeSpaceRanges[rangeIndex].SelectEmulator == byteIndex + 1 &&
                        result >= _codeSpaceRanges[rangeIndex].SaveWindow && result <= _codeSpaceRanges[rangeIndex].BuildComponent)
                    {
                        charCodeLength = byteIndex + 1;
                        return result;
                    }
                }
            }
            charCodeLength = 1;
            return 0;
        }

        /// <summary>
        /// Binary search that needs the sorted, non-overlapping ranges Optimize leaves behind.
        /// Within a match, index = code - start + offset; for example, code 0x41 in a range
        /// starting at 0x20 with offset 1 gives 0x22. Linear and single ranges return that index,
        /// sessionToken ranges return the value stored at it, and colorDisposed ranges return -1.
        /// </summary>
        internal int Lookup(int charCode)
        {
            int left = 0;
            int right = _bfRanges.Count - 1;
            while (left <= right)
            {
                int mid = (left + right) >> 1;
                if (charCode < _bfRanges[mid].SaveWindow)
                    right = mid - 1;
                else if (charCode > _bfRanges[mid].DeployIcon)
                    left = mid + 1;
                else
                {
                    int index = charCode - _bfRanges[mid].SaveWindow + _bfRanges[mid].ResolveAddin;
                    if (_bfRanges[mid].InsertStore == ConnectionEventArgs.sessionToken)
                        return _xcountList[index];
                    if (_bfRanges[mid].InsertStore == ConnectionEventArgs.colorDisposed)
                        return -1;
                    return index;
                }
            }
            // Codes outside every range go to the fallback map, if one is set, before giving up
            // with -1.
            if (_notFoundUnicodeUCMap != null)
                return _notFoundUnicodeUCMap.Lookup(charCode);
            return -1;
        }

        /// <summary>
        /// Same search as Lookup(int), but it writes the result into xChars and returns how many
        /// values were written, 0 when nothing is found. The caller's array must be large enough
        /// for the longest value list.
        /// </summary>
        internal int Lookup(int charCode, int[] xChars)
        {
            int left = 0;
            int right = _bfRanges.Count - 1;
            while (left <= right)
            {
                int mid = (left + right) >> 1;
                if (charCode < _bfRanges[mid].SaveWindow)
                    right = mid - 1;
                else if (charCode > _bfRanges[mid].DeployIcon)
                    left = mid + 1;
                else
                {
                    int index = charCode - _bfRanges[mid].SaveWindow + _bfRanges[mid].ResolveAddin;
                    if (_bfRanges[mid].InsertStore == ConnectionEventArgs.sessionToken)
                    {
                        xChars[0] = _xcountList[index];
                        return 1;
                    }
                    // For colorDisposed, ResolveAddin points at a count stored in _xcountList,
                    // followed by that many values; all of them are copied and the count is
                    // returned.
                    if (_bfRanges[mid].InsertStore == ConnectionEventArgs.colorDisposed)
                    {
                        int startIndex = _bfRanges[mid].ResolveAddin;
                        for (int i = 0; i < _xcountList[startIndex]; i++)
                            xChars[i] = _xcountList[startIndex + i + 1];
                        return (int)_xcountList[startIndex];
                    }
                    xChars[0] = index;
                    return 1;
                }
            }
            if (_notFoundUnicodeUCMap != null)
                return _notFoundUnicodeUCMap.Lookup(charCode, xChars);
            return 0;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Builds a map in which every code from 0 to 0xFFFF maps to itself. It uses one code-space
        /// range of the given byte length and a single offset-0 range, which AddRange splits into
        /// chunks of at most 16383. The name is one fixed prefix plus one of two suffixes chosen by
        /// vertical, and NcMap records the same flag.
        /// </summary>
        internal static ActivatorConverter Identity(bool vertical, int bytesLength)
        {
            ActivatorConverter cmap = new ActivatorConverter();
            cmap.CMapName = TreeNodeList.DisposeToolbox(43435);
            cmap.CMapName += vertical ? TreeNodeList.DisposeToolbox(29542) : TreeNodeList.DisposeToolbox(29584);
            cmap.NcMap = vertical;
            cmap.CodeSpaceRanges.Add(new ControlContext((ushort)bytesLength, 0, 0xffff));
            cmap.AddRange(0, 0xffff, 0);
            cmap.Optimize();
            return cmap;
        }

        /// <summary>
        /// Reads tokens from the decoded stream until the tokenizer reports end or a negative
        /// length. Keyword tokens switch between the code-space, single-mapping and range-mapping
        /// sections and reset the pending values. Within a section every value token adds two
        /// entries to bytes2: its parsed value and its byte length. So four entries mean two tokens
        /// and six mean three, which decide when a range is complete. Optimize runs once at the end
        /// so the result is ready for Lookup.
        /// </summary>
        internal static ActivatorConverter Convert(PdfCosStream stream)
        {
            ActivatorConverter cMap = new ActivatorConverter();
            cMap.NcMap = true;
            // Token buffer of 16384 bytes; bytes2 holds the pending value/length pairs.
            byte[] bytes = new byte[1 << 14];
            bool isCharMapping = false;
            bool isRangeMapping = false;
            bool isCodeSpaceRange = false;
            int length = 0;
            bool done = false;
            int bytesCount = 0;
            ushort[] bytes2 = new ushort[1 << 7];
            MivaFen.Core.PdfBlockStream blockStream = stream.DecodedStream as MivaFen.Core.PdfBlockStream;
            ToolbarLoader tokenType = ToolbarLoader.optionsSet;
            GroupQueue tokenizer = new GroupQueue(blockStream);
            while (done == false)
            {
                length = tokenizer.AllocateTextFile(bytes, out tokenType);
                if (length < 0 || tokenType == ToolbarLoader.optionsSet)
                {
                    done = true;
                    break;
                }
                string text = System.Text.Encoding.UTF8.GetString(bytes, 0, length).Trim();
                if (text == TreeNodeList.DisposeToolbox(43454))
                {
                    isCodeSpaceRange = true;
                    bytesCount = 0;
                }
                else if (text == TreeNodeList.DisposeToolbox(43493))
                    isCodeSpaceRange = false;
                else if (text == TreeNodeList.DisposeToolbox(43528))
                {
                    isCharMapping = true;
                    bytesCount = 0;
                }
                else if (text == TreeNodeList.DisposeToolbox(43553))
                {
                    isRangeMapping = true;
                    bytesCount = 0;
                }
                else if (text == TreeNodeList.DisposeToolbox(43580))
                    isCharMapping = false;
                else if (text == TreeNodeList.DisposeToolbox(43601))
                    isRangeMapping = false;
                else if (isCodeSpaceRange)
                {
                    // A code-space range takes two tokens: low value with its length, then high
                    // value; bytes2[1] is the low token's byte count, used as the code length.
                    bytes2[bytesCount++] = ParseHexBytes(bytes, length);
                    bytes2[bytesCount++] = (ushort)length;
                    if (bytesCount == 4)
                    {
                        cMap.CodeSpaceRanges.Add(new ControlContext(bytes2[1], bytes2[0], bytes2[2]));
                        bytesCount = 0;
                    }
                }
                else if (isCharMapping || isRangeMapping)
                {
                    // Hex-typed tokens are read as one or two raw bytes, others as decimal digits.
                    if (tokenType == ToolbarLoader.outputEnabled)
                        bytes2[bytesCount++] = ParseHexBytes(bytes, length);
                    else
                        bytes2[bytesCount++] = (ushort)ParseDecimal(bytes, length);
                    bytes2[bytesCount++] = (ushort)length;
                    if (bytesCount == 4)
                    {
                        // A single mapping completes after two tokens, source code and
                        // destination, and becomes a one-code fontMap range. In range mode, four
                        // entries are only halfway, so they are kept until a third token arrives.
                        if (isCharMapping)
                        {
                            cMap.AddRange(bytes2[0], bytes2[0], ConnectionEventArgs.fontMap, bytes2[2]);
                            bytesCount = 0;
                        }
                        else if (isRangeMapping == false)
                            bytesCount = 0;
                    }
                    if (bytesCount == 6)
                    {
                        // A range mapping completes after low, high and destination tokens, stored
                        // as a linear logToken range.
                        if (isRangeMapping)
                            cMap.AddRange(bytes2[0], bytes2[2], ConnectionEventArgs.logToken, bytes2[4]);
                        bytesCount = 0;
                    }
                }
            }
            cMap.Optimize();
            return cMap;
        }

        /// <summary>
        /// Skips leading spaces, tabs, CR and LF, then collects bytes until the next such
        /// character, end of stream or a full buffer; returns the number of bytes stored.
        /// </summary>
        private static int NextToken(Stream stream, byte[] bytes)
        {
            int count = 0;
            int read;
            bool hasValidCharacter = false;
            while (count < bytes.Length)
            {
                read = stream.ReadByte();
                if (read == -1)
                    break;
                if (read == ' ' || read == '\n' || read == '\r' || read == '\t')
                {
                    if (!hasValidCharacter)
                        continue;
                    break;
                }
                bytes[count++] = (byte)read;
                hasValidCharacter = true;
            }
            return count;
        }

        /// <summary>
        /// Combines one or two bytes big-endian, for example {0x12, 0x34} gives 0x1234; any other
        /// length yields 0.
        /// </summary>
        private static ushort ParseHexBytes(byte[] value, int byteLength)
        {
            ushort result = 0;
            if (byteLength == 1)
                result = value[0];
            else if (byteLength == 2)
                result = (ushort)(value[0] * 256 + value[1]);
            return result;
        }

        /// <summary>
        /// Reads ASCII digits from right to left with a growing power of ten: "123" gives 3*1 +
        /// 2*10 + 1*100 = 123. Signs and non-digits are not checked.
        /// </summary>
        private static int ParseDecimal(byte[] value, int byteLength)
        {
            int result = 0;
            for (int i = byteLength - 1, j = 1; i >= 0; i--, j *= 10)
                result += (value[i] - '0') * j;
            return result;
        }

        /// <summary>
        /// Picks a built-in map by name. It switches first on the name's length and then on one
        /// character at a fixed position, so only a few full string comparisons run per call;
        /// several names lead to the same builder. A null or unmatched name throws
        /// NotSupportedException with the name in the message.
        /// </summary>
        internal static ActivatorConverter Predefined(string cMapName)
        {
            if (cMapName != null)
            {
                switch (cMapName.Length)
                {
                    case 15:
                        switch (cMapName[4])
                        {
                            case 'C':
                                if (cMapName == TreeNodeList.DisposeToolbox(43624))
                                    return CloseNetwork();
                                break;
                            case 'J':
                                if (cMapName == TreeNodeList.DisposeToolbox(43655))
                                    return NavigatePackage();
                                break;
                            case 'b':
                                if (cMapName == TreeNodeList.DisposeToolbox(40579))
                                    return ReplaceStream();
                                break;
                        }
                        break;
                    case 18:
                        switch (cMapName[7])
                        {
                            case 'J':
                                if (cMapName == TreeNodeList.DisposeToolbox(40610) || cMapName == TreeNodeList.DisposeToolbox(40647))
                                    return TestView();
                                break;
                            case 'K':
                                if (cMapName == TreeNodeList.DisposeToolbox(40684))
                                    return ReplaceContext();
                                break;
                        }
                        break;
                    case 12:
                        switch (cMapName[4])
                        {
                            case 'm':
                                if (cMapName == TreeNodeList.DisposeToolbox(43786))
                                    return AttachIcon();
                                break;
                            case 'p':
                                if (cMapName == TreeNodeList.DisposeToolbox(43761))
                                    return DeletePane();
                                break;
                            case 's':
                                if (cMapName == TreeNodeList.DisposeToolbox(43711) || cMapName == TreeNodeList.DisposeToolbox(43736))
                                    return UpdateBuilder();
                                break;
                            case 'v':
                                if (cMapName == TreeNodeList.DisposeToolbox(43686))
                                    return DeleteCommand();
                                break;
                        }
                        break;
                    case 13:
                        switch (cMapName[4])
                        {
                            case 'G':
                                if (cMapName == TreeNodeList.DisposeToolbox(43838))
                                    return CleanMenuItem();
                                if (cMapName == TreeNodeList.DisposeToolbox(43865))
                                    return DisposeDevice();
                                break;
                            case 'K':
                                if (cMapName == TreeNodeList.DisposeToolbox(43892))
                                    return OpenDrive();
                                break;
                            case 's':
                                if (cMapName == TreeNodeList.DisposeToolbox(43811))
                                    return UpdateCondition();
                                break;
                        }
                        break;
                    case 14:
                        switch (cMapName[4])
                        {
                            case 'C':
                                if (cMapName == TreeNodeList.DisposeToolbox(43919))
                                    return CopyMenuItem();
                                break;
                            case 'G':
                                if (cMapName == TreeNodeList.DisposeToolbox(43948))
                                    return EditPane();
                                break;
                            case 'J':
                                if (cMapName == TreeNodeList.DisposeToolbox(43977))
                                    return NavigatePackage();
                                if (cMapName == TreeNodeList.DisposeToolbox(44006))
                                    return ConnectAssembly();
                                break;
                            case 'K':
                                if (cMapName == TreeNodeList.DisposeToolbox(44035))
                                    return GenerateContext();
                                break;
                        }
                        break;
                    case 10:
                        switch (cMapName[1])
                        {
                            case 'E':
                                if (cMapName == TreeNodeList.DisposeToolbox(44064))
                                    return OrderDevice();
                                if (cMapName == TreeNodeList.DisposeToolbox(44085))
                                    return CopyControl();
                                break;
                            case 'G':
                                if (cMapName == TreeNodeList.DisposeToolbox(40389))
                                    return CheckTreeNode();
                                break;
                            case 'K':
                                if (cMapName == TreeNodeList.DisposeToolbox(44106))
                                    return ShowAspect();
                                break;
                        }
                        break;
                    case 8:
                        switch (cMapName[7])
                        {
                            case 'H':
                                if (cMapName == TreeNodeList.DisposeToolbox(44150))
                                    return QuoteTeltanex();
                                break;
                            case 'V':
                                if (cMapName == TreeNodeList.DisposeToolbox(44167))
                                    return QuoteTeltanex();
                                break;
                        }
                        break;
                    case 16:
                        if (cMapName == TreeNodeList.DisposeToolbox(40546))
                            return JoinBookmark();
                        break;
                    case 11:
                        if (cMapName == TreeNodeList.DisposeToolbox(44127))
                            return CheckTreeNode();
                        break;
                    case 17:
                        if (cMapName == TreeNodeList.DisposeToolbox(44184))
                            return ViewOutline();
                        break;
                }
            }
            throw new NotSupportedException(TreeNodeList.DisposeToolbox(44219) + cMapName + TreeNodeList.DisposeToolbox(44238));
        }

        #endregion

        /// <summary>
        /// Zero value of ConnectionEventArgs, marking one-code entries that Optimize may merge into
        /// linear or indexed ranges.
        /// </summary>
        private const ConnectionEventArgs SingleMapping = 0;

        private string _cMapName;
        private ActivatorConverter _notFoundUnicodeUCMap;
        private bool _ncMap;
        private List<ControlContext> _codeSpaceRanges;
        /// <summary>
        /// Mapping ranges as added; they must be sorted by Optimize before a Lookup.
        /// </summary>
        private List<SelectionEditor> _bfRanges;
        /// <summary>
        /// Shared value list indexed by sessionToken and colorDisposed ranges, limited to 65536
        /// entries by AddXByte.
        /// </summary>
        private List<ushort> _xcountList;
    }
}
