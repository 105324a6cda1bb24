/*
 * Maps character codes of one to four bytes to numeric values. Byte-length ranges decide how many
 * bytes form a code, and a sorted list of code ranges translates it. Tables are built three ways:
 * as a whole-range identity mapping (OpenXmlFile), from tokens read out of a decoded PDF stream
 * (LoadXmlFile), or by name through EditStore. Builders add ranges with ShowConnection or
 * SortMenuItem and must then call ShowOptions, which sorts and merges them, because ChangePage and
 * SaveSolution binary-search that order. A shared ushort pool holds lookup values and value lists,
 * and a code that no range covers falls through to the linked fallback table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace SeldaZo
{
    internal partial class AddinType
    {
        /// <summary>
        /// Name that OpenXmlFile builds from two fixed strings, exposed as FindStub.
        /// </summary>
        private string previousName;
        /// <summary>
        /// Byte-length ranges that SortStub consults to decide how many bytes make up one code.
        /// </summary>
        private List<DiskFactory> lockAvailable;
        /// <summary>
        /// Fallback table that ChangePage and SaveSolution delegate to when no range here contains
        /// the code; null ends the chain.
        /// </summary>
        private AddinType nextLog;
        /// <summary>
        /// Flag taken from the OpenXmlFile argument, and always set to true for tables loaded by
        /// LoadXmlFile.
        /// </summary>
        private bool versionList;
        /// <summary>
        /// Code ranges, which must be sorted before any lookup because both lookups binary-search
        /// this list.
        /// </summary>
        private List<VectorScope> lockInstance;
        /// <summary>
        /// Shared pool that pool-backed ranges index into through their offset; ReplacePlugin caps
        /// it at 65536 entries.
        /// </summary>
        private List<ushort> rootValues;
        /// <summary>
        /// Only the three lists are created here; the name, the fallback table and the flag start
        /// unset.
        /// </summary>
        internal AddinType()
        {
            this.lockAvailable = new List<DiskFactory>();
            this.lockInstance = new List<VectorScope>();
            this.rootValues = new List<ushort>();
        }
        internal string FindStub { get { return previousName; } set { previousName = value; } }
        internal AddinType PublishConnection { get { return nextLog; } set { nextLog = value; } }
        internal bool LoadEditor { get { return versionList; } set { versionList = value; } }
        internal List<DiskFactory> DeployTextFile { get { return lockAvailable; } }
        internal List<VectorScope> InsertPartition { get { return lockInstance; } }
        internal List<ushort> CopyNetwork { get { return rootValues; } }

        /// <summary>
        /// Appends a value to the pool and returns true, or returns false without appending once
        /// the pool already holds 65536 entries, so every pool index fits in a ushort.
        /// </summary>
        private bool ReplacePlugin(ushort value)
        {
            if (this.rootValues.Count >= 65536)
            {
                return false;
            }
            this.rootValues.Add(value);
            return true;
        }

        /// <summary>
        /// Stores an inclusive code range start..end that maps from the given offset; a reversed
        /// range is ignored.
        /// </summary>
        internal void ShowConnection(ushort start, ushort end, ActivityStream type, ushort offset)
        {
            if (start > end)
            {
                return;
            }
            // Ranges longer than 16383 are split recursively. The second part starts at
            // start+16383 and its offset advances by the same amount, so that code still maps to
            // offset+16383.
            if (end - start > 16383)
            {
                this.ShowConnection(start, (ushort)(start + 16383), type, offset);
                this.ShowConnection((ushort)(start + 16383), end, type, (ushort)(offset + 16383));
                return;
            }
            VectorScope scope = new VectorScope();
            scope.ViewIcon = start;
            // The length is stored as end minus start rather than as an end, so start 32 and end
            // 126 give 94; the lookups treat FindStub as the inclusive end.
            scope.TestCondition = (ushort)(end - start);
            scope.PublishConnection = type;
            scope.LoadEditor = offset;
            this.lockInstance.Add(scope);
        }

        /// <summary>
        /// Adds a range, tagged as a single code when start equals end and as a contiguous range
        /// otherwise.
        /// </summary>
        internal void SortMenuItem(ushort start, ushort end, ushort offset)
        {
            ushort first = start;
            ushort last = end;
            ActivityStream type;
            type = (end - start != 0) ? ActivityStream.nextLog : ActivityStream.previousName;
            this.ShowConnection(first, last, type, offset);
        }

        /// <summary>
        /// Sorts the ranges and merges neighbours in place. pos marks the last kept entry and index
        /// scans the rest; each entry is either folded into the entry at pos or copied to the slot
        /// after it.
        /// </summary>
        internal void ShowOptions()
        {
            // A list of zero or one range needs neither sorting nor merging.
            if (this.lockInstance.Count <= 1)
            {
                return;
            }
            // The merge below relies on the order that the VectorScope.DeployTextFile comparison
            // produces.
            this.lockInstance.Sort(VectorScope.DeployTextFile);
            int pos = 0;
            int index = 1;
            VectorScope candidate = this.lockInstance[index];
            for (; index < this.lockInstance.Count; index++)
            {
                if (candidate.PublishConnection == ActivityStream.lockAvailable)
                {
                    this.lockInstance[++pos] = this.lockInstance[index];
                    continue;
                }
                // A merge is only considered when the next range starts right after the kept one
                // ends.
                if (this.lockInstance[pos].FindStub + 1 == this.lockInstance[index].ViewIcon)
                {
                    // Offsets are continuous when the kept range's length plus its offset plus one
                    // equals the next offset: kept 10..12 at offset 100 and next 13..15 at offset
                    // 103 give 12-10+100+1 = 103.
                    if (this.lockInstance[pos].FindStub - this.lockInstance[pos].ViewIcon + this.lockInstance[pos].LoadEditor + 1 == this.lockInstance[index].LoadEditor)
                    {
                        // A single or contiguous kept range absorbs the next one as a contiguous
                        // range while the total span stays within 16383; the example above becomes
                        // 10..15 with length 5.
                        if ((this.lockInstance[pos].PublishConnection == ActivityStream.previousName || this.lockInstance[pos].PublishConnection == ActivityStream.nextLog) && this.lockInstance[index].FindStub - this.lockInstance[pos].ViewIcon <= 16383)
                        {
                            this.lockInstance[pos].PublishConnection = ActivityStream.nextLog;
                            this.lockInstance[pos].TestCondition = (ushort)(this.lockInstance[index].FindStub - this.lockInstance[pos].ViewIcon);
                            continue;
                        }
                        // A pool-backed kept range can take a following single code by appending
                        // that code's value to the pool, again only within a span of 16383.
                        if (this.lockInstance[pos].PublishConnection == ActivityStream.versionList && this.lockInstance[index].PublishConnection == ActivityStream.previousName && this.lockInstance[index].FindStub - this.lockInstance[pos].ViewIcon <= 16383)
                        {
                            if (this.ReplacePlugin(this.lockInstance[index].LoadEditor))
                            {
                                this.lockInstance[pos].TestCondition = (ushort)(this.lockInstance[index].FindStub - this.lockInstance[pos].ViewIcon);
                                continue;
                            }
                            this.lockInstance[++pos] = this.lockInstance[index];
                            continue;
                        }
                        this.lockInstance[++pos] = this.lockInstance[index];
                    }
                    else
                    {
                        if (this.lockInstance[pos].PublishConnection == ActivityStream.previousName && this.lockInstance[index].PublishConnection == ActivityStream.previousName)
                        {
                            if (!(this.ReplacePlugin(this.lockInstance[pos].LoadEditor) | this.ReplacePlugin(this.lockInstance[index].LoadEditor)))
                            {
                                this.lockInstance[pos].PublishConnection = ActivityStream.versionList;
                                this.lockInstance[pos].TestCondition = (ushort)(this.lockInstance[index].FindStub - this.lockInstance[pos].ViewIcon);
                                this.lockInstance[pos].LoadEditor = (ushort)(this.rootValues.Count - 2);
                                continue;
                            }
                            this.lockInstance[++pos] = this.lockInstance[index];
                            continue;
                        }
                        if (this.lockInstance[pos].PublishConnection == ActivityStream.versionList && this.lockInstance[index].PublishConnection == ActivityStream.previousName && this.lockInstance[index].FindStub - this.lockInstance[pos].ViewIcon <= 16383)
                        {
                            if (!this.ReplacePlugin(this.lockInstance[index].LoadEditor))
                            {
                                this.lockInstance[pos].TestCondition = (ushort)(this.lockInstance[index].FindStub - this.lockInstance[pos].ViewIcon);
                                continue;
                            }
                            this.lockInstance[++pos] = this.lockInstance[index];
                            continue;
                        }
                        this.lockInstance[++pos] = this.lockInstance[index];
                    }
                }
                else
                {
                    // Entries that cannot be merged are copied forward to the next free slot.
                    this.lockInstance[++pos] = this.lockInstance[index];
                }
            }
            // Drops the entries left behind the last kept slot, which are stale copies of moved or
            // merged ranges.
            this.lockInstance.RemoveRange(pos + 1, this.lockInstance.Count - pos - 1);
        }

        /// <summary>
        /// Reads one code from data at offset. Bytes are shifted in big-endian order, at most 4 and
        /// never past the end of the array. After each byte the value is tested against byte-length
        /// ranges of exactly that many bytes.
        /// </summary>
        internal int SortStub(byte[] data, int offset, out int length)
        {
            int val = 0;
            int range, j;
            int maxLength = Math.Min(data.Length - offset, 4);
            j = 0;
            while (j < maxLength)
            {
                val = (val << 8) | (int)(data[j + offset]);
                range = 0;
                while (range < this.lockAvailable.Count)
                {
                    // Example: with a two-byte range 0x8140..0x9FFC, bytes 0x81 0x40 give 0x81
                    // after the first byte, which only a one-byte range could match. The next byte
                    // gives 0x8140, which matches, so the code returns with length 2.
                    if (this.lockAvailable[range].ConnectStub == j + 1 && val >= this.lockAvailable[range].ViewIcon && val <= this.lockAvailable[range].TestCondition)
                    {
                        length = j + 1;
                        return val;
                    }
                    range++;
                }
                j++;
            }
            // When no range matches, including when offset is at or past the end, one byte is
            // consumed and 0 is returned.
            length = 1;
            return (int)(0);
        }

        /// <summary>
        /// Translates a code by binary search over the sorted ranges, returning -1 when neither
        /// this table nor any fallback table covers it.
        /// </summary>
        internal int ChangePage(int code)
        {
            int left = 0;
            int right = this.lockInstance.Count - 1;
            while (left <= right)
            {
                // Addition binds tighter than the shift, so this is the midpoint (left + right) /
                // 2.
                int index = left + right >> 1;
                if (code < this.lockInstance[index].ViewIcon)
                {
                    right = index - 1;
                    continue;
                }
                if (code > this.lockInstance[index].FindStub)
                {
                    left = index + 1;
                    continue;
                }
                // Position is the code's distance from the range start plus the range offset:
                // range 32..126 at offset 1 maps code 65 to 65-32+1 = 34.
                int position = code - this.lockInstance[index].ViewIcon + (int)this.lockInstance[index].LoadEditor;
                // Pool-backed ranges use position as an index into the pool rather than as the
                // value itself.
                if (this.lockInstance[index].PublishConnection == ActivityStream.versionList)
                {
                    return this.rootValues[position];
                }
                if (this.lockInstance[index].PublishConnection == ActivityStream.lockAvailable)
                {
                    // A range holding lists cannot yield a single value here; SaveSolution reads
                    // such ranges.
                    return -1;
                }
                return position;
            }
            if (this.nextLog != null)
            {
                return this.nextLog.ChangePage(code);
            }
            return -1;
        }
        /// <summary>
        /// Same search as ChangePage, but writes the result into values and returns how many
        /// entries were written, or 0 when no table covers the code. values must be large enough
        /// for the longest list.
        /// </summary>
        internal int SaveSolution(int code, int[] values)
        {
            int left = 0;
            int right = this.lockInstance.Count - 1;
            while (left <= right)
            {
                int index = left + right >> 1;
                if (code < this.lockInstance[index].ViewIcon)
                {
                    right = index - 1;
                    continue;
                }
                if (code > this.lockInstance[index].FindStub)
                {
                    left = index + 1;
                    continue;
                }
                int position = code - this.lockInstance[index].ViewIcon + this.lockInstance[index].LoadEditor;
                if (this.lockInstance[index].PublishConnection == ActivityStream.versionList)
                {
                    values[0] = this.rootValues[position];
                    return 1;
                }
                if (this.lockInstance[index].PublishConnection == ActivityStream.lockAvailable)
                {
                    // For a list range, the pool entry at the range offset holds the count,
                    // followed by that many values; position is not used here.
                    int start = this.lockInstance[index].LoadEditor;
                    for (int i = 0; i < (int)this.rootValues[start]; i++)
                    {
                        values[i] = this.rootValues[start + i + 1];
                    }
                    return this.rootValues[start];
                }
                values[0] = position;
                return 1;
            }
            if (this.nextLog != null)
            {
                return this.nextLog.SaveSolution(code, values);
            }
            return 0;
        }
        /// <summary>
        /// Builds a table that maps every code 0..65535 to itself, reading codes of byteCount
        /// bytes. flag picks the name suffix and is stored in LoadEditor.
        /// </summary>
        internal static AddinType OpenXmlFile(bool flag, int byteCount)
        {
            AddinType collection = new AddinType();
            AddinType code = collection;
            string cContent = ReferenceAttribute.CopyFunction(144);
            string text;
            if (!flag)
            {
                text = ReferenceAttribute.CopyFunction(163);
            }
            else
            {
                text = ReferenceAttribute.CopyFunction(166);
            }
            code.FindStub = cContent + text;
            collection.LoadEditor = flag;
            collection.DeployTextFile.Add(new DiskFactory((ushort)byteCount, 0, 65535));
            // The full range is split into pieces of at most 16383 whose offsets equal their
            // starts, so code - start + offset returns the code itself: code 20000 in the piece
            // starting at 16383 gives 20000.
            collection.SortMenuItem(0,65535,0);
            collection.ShowOptions(  );
            return collection;
        }
        /// <summary>
        /// Parses a table from the tokens of a decoded stream. Marker tokens switch between three
        /// sections. Within a section, tokens are collected into arr as value and length pairs
        /// until there are enough to add a byte-length range, a single-code mapping or a code-range
        /// mapping.
        /// </summary>
        internal static AddinType LoadXmlFile(MivaFen.Core.Cos.PdfCosStream stream)
        {
            AddinType typeCollection = new AddinType();
            typeCollection.LoadEditor = true;
            byte[] bufer = new byte[16384];
            bool hs = false;
            bool vs = false;
            bool ranges = false;
            MivaFen.Core.PdfBlockStream blockStream;
            blockStream = stream.DecodedStream as MivaFen.Core.PdfBlockStream;
            bool isEndStream = false;
            int num = 0;
            int attributesCount = 0;
            ushort[] arr = new ushort[128];
            StoreOptions lexer = new StoreOptions(blockStream);
            MethodStack tkType;
            tkType = MethodStack.idList;
            while (!isEndStream)
            {
                num = lexer.DeployTextFile(bufer, out tkType);
                // Reading stops on a negative count or on the end token type.
                if (num < 0 || tkType == MethodStack.idList)
                {
                    isEndStream = true;
                    break;
                }
                string genericOperator = Encoding.UTF8.GetString(bufer, 0, num).Trim();
                // Each opening marker resets the pair counter so a new section starts a fresh
                // group; closing markers only clear their mode flag.
                if (genericOperator == ReferenceAttribute.CopyFunction(169))
                {
                    ranges = true;
                    attributesCount = 0;
                    continue;
                }
                if (genericOperator == ReferenceAttribute.CopyFunction(208))
                {
                    ranges = false;
                    continue;
                }
                if (genericOperator == ReferenceAttribute.CopyFunction(243))
                {
                    hs = true;
                    attributesCount = 0;
                    continue;
                }
                if (genericOperator == ReferenceAttribute.CopyFunction(268))
                {
                    vs = true;
                    attributesCount = 0;
                    continue;
                }
                if (genericOperator == ReferenceAttribute.CopyFunction(295))
                {
                    hs = false;
                    continue;
                }
                if (genericOperator == ReferenceAttribute.CopyFunction(316))
                {
                    vs = false;
                    continue;
                }
                if (ranges)
                {
                    // A byte-length range takes two tokens, each decoded as big-endian bytes. arr
                    // holds the low value, its byte count, the high value and its byte count. The
                    // range uses the low token's byte count with the low and high values.
                    arr[attributesCount++] = TestVector(bufer, num);
                    arr[attributesCount++] = (ushort)(num);
                    if (attributesCount == 4)
                    {
                        typeCollection.DeployTextFile.Add(new DiskFactory(arr[1], arr[0], arr[2]));
                        attributesCount = 0;
                    }
                    continue;
                }
                if (hs | vs)
                {
                    // Tokens of type firstOptions are byte strings decoded big-endian; any other
                    // token is read as a decimal number.
                    if (tkType == MethodStack.firstOptions)
                    {
                        arr[attributesCount++] = TestVector(bufer, num);
                    }
                    else
                    {
                        arr[attributesCount++] = (ushort)(ResolveTemplate(bufer, num));
                    }
                    arr[attributesCount++] = (ushort)(num);
                    if (attributesCount == 4)
                    {
                        if (hs)
                        {
                            // In the single-code section two tokens form a mapping: arr[0] is the
                            // code and arr[2] its value, added as a one-code range.
                            typeCollection.ShowConnection(arr[0], arr[0], ActivityStream.previousName, arr[2]);
                            attributesCount = 0;
                            continue;
                        }
                        if (!vs)
                        {
                            attributesCount = 0;
                            continue;
                        }
                    }
                    if (attributesCount == 6)
                    {
                        if (vs)
                        {
                            // In the range section three tokens form a mapping: arr[0] and arr[2]
                            // are the bounds and arr[4] the starting value.
                            typeCollection.ShowConnection(arr[0], arr[2], ActivityStream.nextLog, arr[4]);
                        }
                        attributesCount = 0;
                    }
                }
            }
            // Sorting and merging must happen before the table is searched.
            typeCollection.ShowOptions();
            return typeCollection;
        }

        /// <summary>
        /// Reads one whitespace-separated token from stream into buffer and returns its length, or
        /// 0 if there is none. Leading space, line feed, carriage return and tab are skipped.
        /// Reading stops at the first such byte after content, at end of stream or when the buffer
        /// is full, and the whitespace byte that ends the token is consumed.
        /// </summary>
        private static int AllocateBitmap(Stream stream, byte[] buffer)
        {
            int col = 0;
            int value = 0;
            bool isOperandReached = false;
            while (col < buffer.Length)
            {
                value = stream.ReadByte();
                if (value == -1)
                {
                    break;
                }
                if ((value == 32) || (value == 10) || (value == 13) || (value == 9))
                {
                    if (isOperandReached)
                    {
                        break;
                    }
                }
                else
                {
                    buffer[col++] = (byte)value;
                    isOperandReached = true;
                }
            }
            return col;
        }
        /// <summary>
        /// Decodes a one- or two-byte string big-endian, so 0x12 0x34 gives 0x1234 (4660); any
        /// other length yields 0.
        /// </summary>
        private static ushort TestVector(byte[] data, int length)
        {
            ushort v=0;
            if (length == 1)
            {
                v = data[0];
            }
            else if (length == 2)
            {
                v = (ushort)(256 * data[0] + data[1]);
            }
            return v;
        }

        /// <summary>
        /// Reads the bytes as decimal digits from the last one up, each byte's value minus 48
        /// weighted by a growing power of ten: "123" gives 3 + 20 + 100 = 123, and length 0 gives
        /// 0.
        /// </summary>
        private static int ResolveTemplate(byte[] data, int length)
        {
            int val = 0;
            int factor = 1;
            int i = length - 1;
            while (i >= 0)
            {
                val += ((int)(data[i]) - 48) * factor;
                factor *= 10;
                i--;
            }
            return val;
        }
        /// <summary>
        /// Returns a predefined table for a known name, with some names sharing one builder. Each
        /// name to compare comes from ReferenceAttribute.CopyFunction, and an unknown name throws
        /// NotSupportedException with a message that includes the name.
        /// </summary>
        internal static AddinType EditStore(string name)
        {
            if (name == ReferenceAttribute.CopyFunction(339))
            {
                return CloneStore();
            }
            if (name == ReferenceAttribute.CopyFunction(372))
            {
                return ChangeActivity();
            }
            if (name == ReferenceAttribute.CopyFunction(403))
            {
                return CloneNetwork();
            }
            if (name == ReferenceAttribute.CopyFunction(434))
            {
                return CleanDeployment();
            }
            if (name == ReferenceAttribute.CopyFunction(465) || name == ReferenceAttribute.CopyFunction(502))
            {
                return BuildProject();
            }
            if (name == ReferenceAttribute.CopyFunction(539))
            {
                return RemoveRegistry();
            }
            if (name == ReferenceAttribute.CopyFunction(576))
            {
                return PublishAssembly();
            }
            if (name == ReferenceAttribute.CopyFunction(601) || name == ReferenceAttribute.CopyFunction(626))
            {
                return AttachNode();
            }
            if (name == ReferenceAttribute.CopyFunction(651))
            {
                return ClearAssembly();
            }
            if (name == ReferenceAttribute.CopyFunction(676))
            {
                return AddStream();
            }
            if (name == ReferenceAttribute.CopyFunction(701))
            {
                return OpenMenuItem();
            }
            if (name == ReferenceAttribute.CopyFunction(728))
            {
                return PrintDeployment();
            }
            if (name == ReferenceAttribute.CopyFunction(755))
            {
                return ExitReference();
            }
            if (name == ReferenceAttribute.CopyFunction(782))
            {
                return ReplaceAssistant();
            }
            if (name == ReferenceAttribute.CopyFunction(809))
            {
                return UncheckTeltanex();
            }
            if (name == ReferenceAttribute.CopyFunction(838))
            {
                return CheckFile();
            }
            if (name == ReferenceAttribute.CopyFunction(867))
            {
                return CleanDeployment();
            }
            if (name == ReferenceAttribute.CopyFunction(896))
            {
                return AttachIcon();
            }
            if (name == ReferenceAttribute.CopyFunction(925))
            {
                return InsertComponent();
            }
            if (name == ReferenceAttribute.CopyFunction(954) || name == ReferenceAttribute.CopyFunction(1038))
            {
                return InsertStub();
            }
            if (name == ReferenceAttribute.CopyFunction(975))
            {
                return ListPackage();
            }
            if (name == ReferenceAttribute.CopyFunction(996))
            {
                return RemoveStore();
            }
            if (name == ReferenceAttribute.CopyFunction(1017))
            {
                return ToggleDialog();
            }
            if (name == ReferenceAttribute.CopyFunction(1061) || name == ReferenceAttribute.CopyFunction(1078))
            {
                return IncreaseVector();
            }
            if (name == ReferenceAttribute.CopyFunction(1095))
            {
                return SearchConfig();
            }
            throw new System.NotSupportedException(ReferenceAttribute.CopyFunction(1130) + name + ReferenceAttribute.CopyFunction(1149));
        }
    }
}
