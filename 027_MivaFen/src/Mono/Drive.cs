/*
 * Builds and queries a table that turns byte sequences into codes and codes into one or more
 * numeric values. ReduceAssistant reads up to four bytes and matches them against the code-space
 * ranges to find a code and its byte length. DisconnectDomain and OpenXmlFile then binary-search
 * the mapping entries, and fall back to the FindContext map when no entry covers the code. Entries
 * are added through ExtractTemplate or IncreaseCommand, either from a token stream in OpenIcon or
 * as an identity table in ReduceEditor, and ToggleAspect must run after the last addition because
 * it sorts and merges the list the searches depend on. ExitEditor picks a builder method by name.
 */
namespace MivaFen.Mono
{
    using System.IO;
    using System.Text;
    using System;
    using System.Collections.Generic;
    using MivaFen.Core.Cos;
    using MivaFen.Core;
    
    internal partial class Drive
    {
        #region field
        private string _name;
        
        /// <summary>
        /// Fallback map used by DisconnectDomain and OpenXmlFile when no entry here covers a code;
        /// lookups walk this chain until some map answers or the chain ends at null.
        /// </summary>
        private Drive _baseMap;
        
        private bool _enabled;
        
        /// <summary>
        /// Code-space ranges checked by ReduceAssistant; each gives a byte count (OpenPackage) and
        /// an inclusive code range from FormatActivity to SearchTemplate.
        /// </summary>
        private List<DiskDictionary> _codeSpaceRanges;
        
        /// <summary>
        /// Mapping entries; these must be sorted and merged by ToggleAspect before the binary
        /// searches in DisconnectDomain and OpenXmlFile can rely on them.
        /// </summary>
        private List<ComponentLoader> _mappings;
        
        /// <summary>
        /// Pool of values shared by all entries: filterList entries index it directly, and
        /// optionsToken entries point at a count followed by that many values. RemoveFunction caps
        /// it at 65536 items, so every index fits the ushort EnablePath field of an entry.
        /// </summary>
        private List<ushort> _values;
        
        #endregion
        
        /// <summary>
        /// All three lists start empty, so a fresh map answers every lookup from FindContext, or
        /// with -1 or 0 when that is null.
        /// </summary>
        internal Drive()
        {
            _codeSpaceRanges = new List<DiskDictionary>();
            _mappings = new List<ComponentLoader>();
            _values = new List<ushort>();
        }
        
        internal string ClearBitmap
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        
        internal Drive FindContext
        {
            get
            {
                return _baseMap;
            }
            set
            {
                _baseMap = value;
            }
        }
        
        internal bool EnablePath
        {
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }
        
        /// <summary>
        /// Returns the live list, so callers such as ReduceEditor and OpenIcon add ranges to it
        /// directly.
        /// </summary>
        internal List<DiskDictionary> UpdateTreeNode
        {
            get
            {
                return _codeSpaceRanges;
            }
        }
        
        internal List<ComponentLoader> LoadPath
        {
            get
            {
                return _mappings;
            }
        }
        
        internal List<ushort> ListOutline
        {
            get
            {
                return _values;
            }
        }
        
        /// <summary>
        /// Appends a value to the shared pool and reports whether it was stored; once the pool
        /// holds 65536 items nothing is added and false comes back.
        /// </summary>
        private bool RemoveFunction(ushort value)
        {
            if ((_values.Count >= 65536))
            {
                return false;
            }
            _values.Add(value);
            return true;
        }
        
        /// <summary>
        /// Adds one mapping entry for codes start to end whose first value is offset, storing end -
        /// start as the span. Spans wider than 16383 are split recursively: start 0, end 65535
        /// becomes (0, 16383) and (16383, 65535) with offset raised by 16383, and the second half
        /// splits again the same way. Entries are only appended here; ToggleAspect sorts them
        /// later. A start above end adds nothing.
        /// </summary>
        internal void ExtractTemplate(ushort start, ushort end, ProjectLoader kind, ushort offset)
        {
            if ((start > end))
            {
                return;
            }
            // The split point and the offset advance use the same 16383, so every code in the
            // second half still maps to offset + (code - start).
            if (((end - start) 
                        > 16383))
            {
                this.ExtractTemplate(start, ((ushort)((start + 16383))), kind, offset);
                this.ExtractTemplate(((ushort)((start + 16383))), end, kind, ((ushort)((offset + 16383))));
                return;
            }
            // SearchTemplate holds end - start, so a single code gets a span of 0.
            ComponentLoader mapping = new ComponentLoader();
            mapping.FormatActivity = start;
            mapping.SearchTemplate = ((ushort)((end - start)));
            mapping.FindContext = kind;
            mapping.EnablePath = offset;
            _mappings.Add(mapping);
        }
        
        /// <summary>
        /// Adds a direct range: a zero-width range, where start equals end, is stored as
        /// activeUserData and any wider one as generatorHandle, and ExtractTemplate then does any
        /// splitting. The Convert calls leave the ushort values unchanged.
        /// </summary>
        internal void IncreaseCommand(ushort start, ushort end, ushort offset)
        {
            ushort first;
            first = Convert.ToUInt16(start);
            ushort last;
            last = Convert.ToUInt16(end);
            ProjectLoader kind = ((end - start) 
                        != 0) ? ProjectLoader.generatorHandle : ProjectLoader.activeUserData;
            this.ExtractTemplate(first, last, kind, offset);
        }
        
        /// <summary>
        /// Sorts the entries and compacts them in place, merging neighbours whose codes and values
        /// both continue one another. previous marks the last kept entry and current the next one
        /// read; each entry is either folded into previous or copied to previous + 1, and
        /// everything past previous is removed at the end. Lists of zero or one entry are left
        /// untouched. Must run after the last ExtractTemplate call and before any lookup.
        /// </summary>
        internal void ToggleAspect()
        {
            if ((_mappings.Count <= 1))
            {
                return;
            }
            // The binary searches compare codes with FormatActivity and ClearBitmap, so they
            // depend on the order this comparer produces.
            _mappings.Sort(ComponentLoader.UpdateTreeNode);
            int previous;
            previous = 0;
            int current;
            current = 1;
            ComponentLoader second = _mappings[current];
            for (; (current 
                        < _mappings.Count); current = current + 1)
            {
                second = _mappings[current];
                // optionsToken entries point at a counted list in _values, so they are never
                // merged and are only copied forward.
                if ((second.FindContext == ProjectLoader.optionsToken))
                {
                    _mappings[(previous = (previous + 1))] = _mappings[current];
                }
                else if (((_mappings[previous].ClearBitmap + 1) 
                            == _mappings[current].FormatActivity))
                {
                    // Codes are contiguous; this test checks that the values continue too, that
                    // is, previous's last value plus one equals current's first value. Example:
                    // previous starts at 10 with offset 100 and ClearBitmap 10, current starts at
                    // 11 with offset 101; 10 - 10 + 100 + 1 is 101, so they qualify.
                    if ((((_mappings[previous].ClearBitmap - _mappings[previous].FormatActivity) 
                                    + (_mappings[previous].EnablePath + 1)) 
                                == _mappings[current].EnablePath))
                    {
                        // Two direct entries are fused into one generatorHandle covering both,
                        // provided the combined span stays within the 16383 limit that
                        // ExtractTemplate also keeps. In the example above previous gets span 11 -
                        // 10 = 1, and the continue drops current because previous is not advanced.
                        if ((((_mappings[previous].FindContext == ProjectLoader.activeUserData) 
                                        || (_mappings[previous].FindContext == ProjectLoader.generatorHandle)) 
                                    && (_mappings[current].ClearBitmap - _mappings[previous].FormatActivity <= 16383)))
                        {
                            _mappings[previous].FindContext = ProjectLoader.generatorHandle;
                            _mappings[previous].SearchTemplate = ((ushort)((_mappings[current].ClearBitmap - _mappings[previous].FormatActivity)));
                            continue;
                        }
                        // A filterList entry can take in a following single code by appending that
                        // code's value to the pool; when the pool is full, current is kept as its
                        // own entry instead.
                        if (((_mappings[previous].FindContext == ProjectLoader.filterList) 
                                    && ((_mappings[current].FindContext == ProjectLoader.activeUserData) 
                                    && (_mappings[current].ClearBitmap - _mappings[previous].FormatActivity <= 16383))))
                        {
                            if (this.RemoveFunction(_mappings[current].EnablePath))
                            {
                                _mappings[previous].SearchTemplate = ((ushort)((_mappings[current].ClearBitmap - _mappings[previous].FormatActivity)));
                                continue;
                            }
                            _mappings[(previous = (previous + 1))] = _mappings[current];
                            continue;
                        }
                        _mappings[(previous = (previous + 1))] = _mappings[current];
                    }
                    else
                    {
                        if (((_mappings[previous].FindContext == ProjectLoader.activeUserData) 
                                    && (_mappings[current].FindContext == ProjectLoader.activeUserData)))
                        {
                            if ((this.RemoveFunction(_mappings[previous].EnablePath) 
                                        | this.RemoveFunction(_mappings[current].EnablePath)))
                            {
                                _mappings[(previous = (previous + 1))] = _mappings[current];
                            }
                            else
                            {
                                _mappings[previous].FindContext = ProjectLoader.filterList;
                                _mappings[previous].SearchTemplate = ((ushort)((_mappings[current].ClearBitmap - _mappings[previous].FormatActivity)));
                                _mappings[previous].EnablePath = ((ushort)((_values.Count - 2)));
                            }
                        }
                        else if (((_mappings[previous].FindContext == ProjectLoader.filterList) 
                                    && ((_mappings[current].FindContext == ProjectLoader.activeUserData) 
                                    && (_mappings[current].ClearBitmap - _mappings[previous].FormatActivity <= 16383))))
                        {
                            if (this.RemoveFunction(_mappings[current].EnablePath))
                            {
                                _mappings[(previous = (previous + 1))] = _mappings[current];
                            }
                            else
                            {
                                _mappings[previous].SearchTemplate = ((ushort)((_mappings[current].ClearBitmap - _mappings[previous].FormatActivity)));
                            }
                        }
                        else
                        {
                            _mappings[(previous = (previous + 1))] = _mappings[current];
                        }
                    }
                }
                else
                {
                    // Codes are not contiguous with previous, so current starts a new kept entry.
                    _mappings[(previous = (previous + 1))] = _mappings[current];
                }
            }
            // Drops the slots left over after compaction; entries up to previous are the merged
            // result.
            _mappings.RemoveRange((previous + 1), (_mappings.Count - (previous + 1)));
        }
        
        /// <summary>
        /// Decodes one code from data at offset, reading big-endian one byte at a time, up to four
        /// bytes. After each byte it checks every code-space range whose byte count equals the
        /// bytes read so far and whose bounds contain the code, and returns the first match with
        /// length set to that count. Example: bytes 1 and 2 give code 1 after one byte and (1
        /// &lt;&lt; 8) | 2 = 258 after two. When nothing matches, it returns 0 with length 1.
        /// </summary>
        internal int ReduceAssistant(byte[] data, int offset, out int length)
        {
            int code = 0;
            int rangeIndex;
            int byteIndex;
            // Fewer than four bytes may remain; if offset is at or past the end this is zero or
            // negative, the loop never runs and the no-match result comes back.
            int maxBytes = Math.Min(((data.Length - offset)), 4);
            for (byteIndex = 0; (byteIndex 
                        < maxBytes); byteIndex = byteIndex + 1)
            {
                code = ((code << 8) 
                            | data[(byteIndex + offset)]);
                for (rangeIndex = 0; (rangeIndex < _codeSpaceRanges.Count); rangeIndex = rangeIndex + 1)
                {
                    if (((_codeSpaceRanges[rangeIndex].OpenPackage == (byteIndex + 1)) 
                                && ((code >= _codeSpaceRanges[rangeIndex].FormatActivity) 
                                && (code <= _codeSpaceRanges[rangeIndex].SearchTemplate))))
                    {
                        length = (byteIndex + 1);
                        return code;
                    }
                }
            }
            length = 1;
            return 0;
        }
        
        /// <summary>
        /// Returns the single value for code. A binary search finds the entry whose FormatActivity
        /// to ClearBitmap contains it, and the value is offset + (code - FormatActivity); an entry
        /// starting at 32 with offset 3 maps code 40 to 11. filterList entries use that number as
        /// an index into _values instead, optionsToken entries give -1 because they hold a counted
        /// list (see OpenXmlFile), and a miss goes to FindContext or yields -1.
        /// </summary>
        internal int DisconnectDomain(int code)
        {
            int low = 0;
            int high = (_mappings.Count - 1);
            while ((low <= high))
            {
                int middle = ((low + high) 
                            >> 1);
                if ((code < _mappings[middle].FormatActivity))
                {
                    high = (middle - 1);
                }
                else if ((code > _mappings[middle].ClearBitmap))
                {
                    low = (middle + 1);
                }
                else
                {
                    int value = ((code - _mappings[middle].FormatActivity) 
                                + _mappings[middle].EnablePath);
                    if ((_mappings[middle].FindContext == ProjectLoader.filterList))
                    {
                        return _values[value];
                    }
                    else
                    {
                        if ((_mappings[middle].FindContext == ProjectLoader.optionsToken))
                        {
                            return (-1);
                        }
                        return value;
                    }
                }
            }
            if ((_baseMap != null))
            {
                return _baseMap.DisconnectDomain(code);
            }
            return (-1);
        }
        
        /// <summary>
        /// Like DisconnectDomain, but writes every value for code into results and returns how many
        /// it wrote: 1 for direct and filterList entries, the stored count for optionsToken
        /// entries, and 0 when neither this map nor any FindContext map covers the code. results
        /// must hold the largest stored count; its length is not checked here.
        /// </summary>
        internal int OpenXmlFile(int code, int[] results)
        {
            int low = 0;
            int high = (_mappings.Count - 1);
            while ((low <= high))
            {
                int middle = ((low + high) 
                            >> 1);
                if ((code < _mappings[middle].FormatActivity))
                {
                    high = (middle - 1);
                }
                else if ((code > _mappings[middle].ClearBitmap))
                {
                    low = (middle + 1);
                }
                else
                {
                    int value;
                    int index;
                    int start;
                    value = ((code - _mappings[middle].FormatActivity) 
                                + _mappings[middle].EnablePath);
                    if ((_mappings[middle].FindContext == ProjectLoader.filterList))
                    {
                        results[0] = _values[value];
                        return 1;
                    }
                    else
                    {
                        // At EnablePath the pool holds a count followed by that many values.
                        // EnablePath is used as it stands, without adding code - FormatActivity,
                        // so every code of such an entry yields the same list. Example: pool items
                        // 2, 70, 71 at EnablePath fill results with 70 and 71 and return 2.
                        if ((_mappings[middle].FindContext == ProjectLoader.optionsToken))
                        {
                            start = _mappings[middle].EnablePath;
                            for (index = 0; (index 
                                        < _values[start]); index = index + 1)
                            {
                                results[index] = _values[((start + index) 
                                            + 1)];
                            }
                            return _values[start];
                        }
                        results[0] = value;
                        return 1;
                    }
                }
            }
            if ((_baseMap != null))
            {
                return _baseMap.OpenXmlFile(code, results);
            }
            return 0;
        }
        
        /// <summary>
        /// Builds a map in which every code from 0 to 65535 maps to itself, with one code-space
        /// range of byteCount bytes over the same span; the name is a fixed prefix plus a suffix
        /// chosen by enabled. IncreaseCommand splits the range into entries starting at 0, 16383,
        /// 32766, 49149 and 65532, each with offset equal to its start, so a code yields itself
        /// whichever entry the search lands on.
        /// </summary>
        internal static Drive ReduceEditor(bool enabled, int byteCount)
        {
            Drive map = new Drive();
            map.ClearBitmap = (((string)(EmulatorEventArgs.EditComponent(618353))) + 
                ((string)((enabled ? EmulatorEventArgs.EditComponent(80723) : EmulatorEventArgs.EditComponent(127527)))));
            map.EnablePath = enabled;
            // byteCount is cast to ushort, so values above 65535 keep only their low 16 bits.
            map.UpdateTreeNode.Add(new DiskDictionary(((ushort)(byteCount)), 0, 65535));
            map.IncreaseCommand(0, 65535, 0);
            // Needed for the sort; no two chunks merge, because any pair would exceed the 16383
            // span limit, so all five entries remain.
            map.ToggleAspect();
            return map;
        }
        
        /// <summary>
        /// Reads a map from a stream's decoded tokens. Marker tokens switch between a code-space
        /// section, a singles section and a ranges section, and each section start resets the
        /// operand count. Within a section, tokens are gathered into operands as pairs of value and
        /// byte length until a record is complete: two tokens for a code-space range or a single
        /// mapping, three for a range mapping. Reading stops at a negative length or a nextFont
        /// token, and ToggleAspect then sorts and merges the entries.
        /// </summary>
        internal static Drive OpenIcon(PdfCosStream stream)
        {
            Drive map = new Drive();
            map.EnablePath = true;
            byte[] buffer = new byte[16384];
            bool inSingles = false;
            bool inRanges = false;
            bool inCodeSpace = false;
            // The as cast yields null when the decoded stream is of another type.
            PdfBlockStream blockStream = (stream.DecodedStream as PdfBlockStream);
            bool finished = false;
            int length = 0;
            int count = 0;
            // Holds up to 64 value and length pairs, but count is reset after every record of 4 or
            // 6 items.
            ushort[] operands = new ushort[128];
            FormDesigner reader = new FormDesigner(blockStream);
            TeltanexStream tokenType = TeltanexStream.nextFont;
            while ((finished == false))
            {
                length = reader.LoadPath(buffer, out tokenType);
                if (((length < 0) 
                            || (tokenType == TeltanexStream.nextFont)))
                {
                    finished = true;
                    break;
                }
                // Only the marker comparison uses this trimmed text; operand decoding below reads
                // the raw buffer bytes and length.
                string token = Encoding.UTF8.GetString(buffer, 0, length).Trim();
                if ((token == ((string)(EmulatorEventArgs.EditComponent(618372)))))
                {
                    inCodeSpace = true;
                    count = 0;
                }
                else if ((token == ((string)(EmulatorEventArgs.EditComponent(618411)))))
                {
                    inCodeSpace = false;
                }
                else if ((token == ((string)(EmulatorEventArgs.EditComponent(618446)))))
                {
                    inSingles = true;
                    count = 0;
                }
                else if ((token == ((string)(EmulatorEventArgs.EditComponent(618471)))))
                {
                    inRanges = true;
                    count = 0;
                }
                else if ((token == ((string)(EmulatorEventArgs.EditComponent(618498)))))
                {
                    inSingles = false;
                }
                else if ((token == ((string)(EmulatorEventArgs.EditComponent(618519)))))
                {
                    inRanges = false;
                }
                else if (inCodeSpace)
                {
                    // A code-space record is two tokens: operands[0] and operands[2] are the
                    // decoded low and high bounds, and operands[1] is the low token's byte length,
                    // passed in the first position where ReduceEditor passes byteCount.
                    operands[(count++)] = Drive.EditXmlFile(buffer, length);
                    operands[(count++)] = Convert.ToUInt16(length);
                    if ((count == 4))
                    {
                        map.UpdateTreeNode.Add(new DiskDictionary(operands[1], operands[0], operands[2]));
                        count = 0;
                    }
                }
                else if ((inSingles || inRanges))
                {
                    // currentWrapper tokens are decoded as one or two raw bytes; all other tokens
                    // are read as decimal digits.
                    if ((tokenType == TeltanexStream.currentWrapper))
                    {
                        operands[(count++)] = Drive.EditXmlFile(buffer, length);
                    }
                    else
                    {
                        operands[(count++)] = ((ushort)(Drive.HideSymbol(buffer, length)));
                    }
                    operands[(count++)] = Convert.ToUInt16(length);
                    // After two tokens a singles record is complete: the code in operands[0]
                    // becomes a one-code activeUserData entry whose value is operands[2]. In the
                    // ranges section nothing happens here and count keeps growing.
                    if ((count == 4))
                    {
                        if (inSingles)
                        {
                            map.ExtractTemplate(operands[0], operands[0], ProjectLoader.activeUserData, operands[2]);
                            count = 0;
                        }
                        else if ((inRanges == false))
                        {
                            count = 0;
                        }
                    }
                    // A ranges record is three tokens: low code in operands[0], high code in
                    // operands[2], first value in operands[4].
                    if ((count == 6))
                    {
                        if (inRanges)
                        {
                            map.ExtractTemplate(operands[0], operands[2], ProjectLoader.generatorHandle, operands[4]);
                        }
                        count = 0;
                    }
                }
            }
            map.ToggleAspect();
            return map;
        }
        
        /// <summary>
        /// Reads one whitespace-delimited token from stream into buffer and returns its length.
        /// Leading space, line feed, carriage return and tab bytes are skipped; the first such byte
        /// after the token ends it and is consumed. Reading also stops at end of stream or when
        /// buffer is full, so 0 means only whitespace or nothing remained.
        /// </summary>
        private static int FreeStore(Stream stream, byte[] buffer)
        {
            int count = 0;
            int value = 0;
            bool started = false;
            while ((count < buffer.Length))
            {
                value = stream.ReadByte();
                if ((value == (-1)))
                {
                    break;
                }
                if (((value == 32) 
                            || (((value == 10) 
                            || ((value == 13) 
                            || (value == 9))))))
                {
                    if (started)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                buffer[(count++)] = ((byte)(value));
                started = true;
            }
            return count;
        }
        
        /// <summary>
        /// Decodes a one- or two-byte big-endian token: bytes 1 and 2 give 256 * 1 + 2 = 258. Any
        /// other length yields 0.
        /// </summary>
        private static ushort EditXmlFile(byte[] data, int length)
        {
            ushort result = 0;
            if ((length == 1))
            {
                result = ((ushort)(data[0]));
            }
            else if ((length == 2))
            {
                result = ((ushort)(((256 * data[0]) 
                                + data[1])));
            }
            return result;
        }
        
        /// <summary>
        /// Parses the first length bytes as decimal, with the rightmost byte as units: digits 1, 2,
        /// 3 give 3 + 20 + 100 = 123. Length 0 gives 0, and bytes are not checked to be digits.
        /// </summary>
        private static int HideSymbol(byte[] data, int length)
        {
            int result = 0;
            int factor = 1;
            for (int i = (length - 1); (i >= 0); i = (i - 1))
            {
                result = (result + ((data[i] - 48) * factor));
                factor = (factor * 10);
            }
            return result;
        }
        
        /// <summary>
        /// Selects a builder method by comparing name against a fixed set of names and returns its
        /// result; several names share one builder. A name that matches none throws
        /// NotSupportedException with name inside its message.
        /// </summary>
        internal static Drive ExitEditor(string name)
        {
            Drive result = null;
            if ((name == ((string)(EmulatorEventArgs.EditComponent(618575)))))
            {
                result = InsertDrive();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(67992)))))
            {
                result = SplitAssembly();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618285)))))
            {
                result = ConnectAddin();
            }
            else if (((name == ((string)(EmulatorEventArgs.EditComponent(618316)))) 
                        || (name == ((string)(EmulatorEventArgs.EditComponent(618606))))))
            {
                result = LoadConnection();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618643)))))
            {
                result = DisableStream();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618780)))))
            {
                result = UncheckFile();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618755)))))
            {
                result = HideStub();
            }
            else if (((name == ((string)(EmulatorEventArgs.EditComponent(618705)))) 
                        || (name == ((string)(EmulatorEventArgs.EditComponent(618730))))))
            {
                result = ClearAssistant();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618680)))))
            {
                result = FormatAssembly();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(68079)))))
            {
                result = SelectProject();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618832)))))
            {
                result = BatchBuildStub();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(68023)))))
            {
                result = FindDisk();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618805)))))
            {
                result = ReplaceTextFile();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(68050)))))
            {
                result = BatchBuildEditor();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618859)))))
            {
                result = CopyPath();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(67963)))))
            {
                result = SplitAssembly();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618888)))))
            {
                result = AttachMenuItem();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618917)))))
            {
                result = CopyCommand();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618946)))))
            {
                result = JoinBookmark();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618967)))))
            {
                result = PrintRegistry();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618988)))))
            {
                result = PublishAssistant();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(619009)))))
            {
                result = CloneDisk();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(619053)))))
            {
                result = EditFile();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(619070)))))
            {
                result = EditFile();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(618542)))))
            {
                result = SortDomain();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(619030)))))
            {
                result = JoinBookmark();
            }
            else if ((name == ((string)(EmulatorEventArgs.EditComponent(619087)))))
            {
                result = ReplaceStream();
            }
            else
            {
                throw new System.NotSupportedException((EmulatorEventArgs.EditComponent(619122) + 
                            (name + EmulatorEventArgs.EditComponent(619141))));
            }
            return result;
        }
    }
}
