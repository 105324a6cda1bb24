/*
 * Builds and queries a table that maps byte-string codes to integer values, either from a parsed
 * stream or as a generated identity table, and can fall back to a parent table. Entries are
 * gathered with PrintXmlFile or ClearBookmark, then OrderProcess sorts them and merges neighbours
 * into ranges or index lists that share the pathSet value pool. CheckDomain splits input bytes
 * into a code using the byte-length ranges in cancelID. ClearMenu and AddStub then turn that code
 * into values with a binary search, so they rely on OrderProcess having sorted the entries first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class TeltanexTable
    {
        /// <summary>
        /// Name string behind BuildAspect; only UncheckEmulator sets it, from PathSite.ClearVector
        /// pieces.
        /// </summary>
        private string activeOptions;
        /// <summary>
        /// Fallback table that ClearMenu and AddStub ask when no entry of this table holds the
        /// code; null ends the chain.
        /// </summary>
        private TeltanexTable parentFilter = null;
        //parent CMap
        private bool messageCount;
        /// <summary>
        /// Code-length ranges that CheckDomain scans in list order, each holding a byte length, a
        /// low bound and a high bound.
        /// </summary>
        private List<QueueEventArgs> cancelID;
        /// <summary>
        /// Mapping entries (start code, span, kind, base value), sorted and merged in place by
        /// OrderProcess before any lookup.
        /// </summary>
        private List<FileInfo> versionPosition;
        //listCidRangeSimple
        private List<ushort> pathSet;
        //listCodes

        internal TeltanexTable()
        {
            // All three lists are created here and never replaced, so the properties below always
            // return the same live instances.
            this.cancelID = new List<QueueEventArgs>();
            this.versionPosition = new List<FileInfo>();
            this.pathSet = new List<ushort>();
        }

        /// <summary>
        /// Plain get/set over activeOptions with no checks.
        /// </summary>
        internal string BuildAspect
        {
            get { return this.activeOptions; }
            set { this.activeOptions = value; }
        }

        /// <summary>
        /// Parent table used as the lookup fallback; setting it to this table itself would make a
        /// failed lookup recurse without end.
        /// </summary>
        internal TeltanexTable CheckVector
        {
            get { return this.parentFilter; }
            set { this.parentFilter = value; }
        }

        /// <summary>
        /// Plain get/set over messageCount; no method shown here reads it.
        /// </summary>
        internal bool NavigateGroup
        {
            get { return this.messageCount; }
            set { this.messageCount = value; }
        }

        /// <summary>
        /// Returns the live list, so callers such as UncheckEmulator and DetachQueue add
        /// code-length ranges to it directly.
        /// </summary>
        internal List<QueueEventArgs> FindPane
        {
            get { return this.cancelID; }
        }

        /// <summary>
        /// Returns the live mapping list; adding to it after OrderProcess leaves it unsorted for
        /// the binary searches.
        /// </summary>
        internal List<FileInfo> RebuildSolution
        {
            get { return this.versionPosition; }
        }

        /// <summary>
        /// Returns the live value pool that list entries index into through their base value.
        /// </summary>
        internal List<ushort> DisableComponent
        {
            get { return this.pathSet; }
        }

        /// <summary>
        /// Appends one value to the shared pool and reports whether it fitted; callers keep the
        /// current entry unchanged when it returns false.
        /// </summary>
        private bool InsertXmlFile(ushort activeOptions)
        {
            // Pool positions are kept in the ushort base field of list entries, so the pool is
            // capped at 65536 values (indices 0 to 65535).
            if (this.pathSet.Count >= 65536)
            {
                return false;
            }

            this.pathSet.Add(activeOptions);

            return true;
        }

        /// <summary>
        /// Records that codes from activeOptions through parentFilter map to values counting up
        /// from cancelID, with messageCount as the entry kind.
        /// </summary>
        internal void PrintXmlFile(ushort activeOptions, ushort parentFilter, GroupDictionary messageCount, ushort cancelID)
        {
            // A reversed range adds nothing and is dropped silently.
            if (activeOptions > parentFilter)
            {
                return;
            }

            // The span is stored rather than the end code, so a single code has span 0.
            int rangeCount = parentFilter - activeOptions;

            // Spans wider than 16383 are split in two, and the second half gets a base moved on by
            // 16383 so each code keeps its offset. For start 100, end 20000 and base 0 this gives
            // 100 to 16483 with base 0 and 16483 to 20000 with base 16383.
            if (rangeCount > 16383)
            {
                this.PrintXmlFile(activeOptions, (ushort)(activeOptions + 16383), messageCount, cancelID);
                this.PrintXmlFile((ushort)(activeOptions + 16383), parentFilter, messageCount, (ushort)(cancelID + 16383));
                return;
            }

            // One entry per call after any split; its BuildAspect is what the searches use as the
            // last code covered.
            FileInfo currentMapping = new FileInfo();
            currentMapping.CheckNode = activeOptions;
            currentMapping.OrderMenuItem = (ushort)rangeCount;
            currentMapping.CheckVector = messageCount;
            currentMapping.NavigateGroup = cancelID;

            this.versionPosition.Add(currentMapping);
        }

        internal void ClearBookmark(ushort activeOptions, ushort parentFilter, ushort messageCount)
        {
            // Picks the single-code kind when start equals end and the range kind otherwise, then
            // stores it like any other range.
            this.PrintXmlFile(activeOptions, parentFilter, (parentFilter - activeOptions) == 0 ? GroupDictionary.activeOptions : GroupDictionary.parentFilter, messageCount);
        }

        /// <summary>
        /// Sorts the entries with FileInfo.FindPane and compacts them in place. currentRange is the
        /// write position, and the entry there absorbs each next entry when their codes touch and
        /// the result stays within 16383 codes.
        /// </summary>
        internal void OrderProcess()
        {
            // Zero or one entry needs neither sorting nor merging.
            if (this.versionPosition.Count <= 1)
            {
                return;
            }

            // The merge below and the binary searches in ClearMenu and AddStub both rely on this
            // order.
            this.versionPosition.Sort(new Comparison<FileInfo>(FileInfo.FindPane));

            // Index of the last kept entry; entry 0 is always kept as it stands.
            int currentRange = 0;

            //merging

            int index = 1;
            // Each pass either widens the entry at currentRange or copies the current entry to the
            // next write position.
            while (index < this.versionPosition.Count)
            {
                FileInfo mapping = this.versionPosition[index];
                // Entries of this kind are never merged; they are always kept as they are.
                if (mapping.CheckVector == GroupDictionary.cancelID)
                {
                    this.versionPosition[++currentRange] = this.versionPosition[index];
                }
                else if (this.versionPosition[currentRange].BuildAspect + 1 == this.versionPosition[index].CheckNode)
                {
                    //adjacent ranges

                    int currentRangeLength = this.versionPosition[currentRange].BuildAspect - this.versionPosition[currentRange].CheckNode + this.versionPosition[currentRange].NavigateGroup + 1;

                    // currentRangeLength is the value the next code would get if the kept entry
                    // simply went on. When it equals the next entry's base, the values run on
                    // without a gap. For example, entry 10–12 with base 40 followed by 13 with
                    // base 43 gives 12 - 10 + 40 + 1 = 43.
                    if (currentRangeLength == this.versionPosition[index].NavigateGroup)
                    {
                        //identical allotted ranges position
                        if (this.versionPosition[currentRange].CheckVector == GroupDictionary.activeOptions || this.versionPosition[currentRange].CheckVector == GroupDictionary.parentFilter)
                        {
                            // A merged range may cover at most 16383 codes past its start, the
                            // same limit PrintXmlFile splits at.
                            if (this.versionPosition[index].BuildAspect - this.versionPosition[currentRange].CheckNode <= 16383)
                            {
                                //merge singles to the range
                                this.versionPosition[currentRange].CheckVector = GroupDictionary.parentFilter;
                                // Widening turns a single into a range; the new span reaches the
                                // next entry's last code.
                                this.versionPosition[currentRange].OrderMenuItem = (ushort)(this.versionPosition[index].BuildAspect - this.versionPosition[currentRange].CheckNode);
                            }
                            else
                            {
                                // The widened entry would be too long, so the next entry is kept
                                // as a new entry instead.
                                this.versionPosition[++currentRange] = this.versionPosition[index];
                            }
                        }
                        else if (this.versionPosition[currentRange].CheckVector == GroupDictionary.messageCount && (this.versionPosition[index].CheckVector == GroupDictionary.activeOptions && this.versionPosition[index].BuildAspect - this.versionPosition[currentRange].CheckNode <= 16383 && this.InsertXmlFile(this.versionPosition[index].NavigateGroup)))
                        {
                            //merge singles to list
                            this.versionPosition[currentRange].OrderMenuItem = (ushort)(this.versionPosition[index].BuildAspect - this.versionPosition[currentRange].CheckNode);
                        }
                        else if (this.versionPosition[currentRange].CheckVector == GroupDictionary.messageCount && (this.versionPosition[index].CheckVector == GroupDictionary.parentFilter))
                        {
                            //merge list-range
                            this.versionPosition[++currentRange] = this.versionPosition[index];
                        }
                        else
                        {
                            // All other kind pairs with touching values are kept apart.
                            this.versionPosition[++currentRange] = this.versionPosition[index];
                        }
                    }
                    else
                    {
                        //adjacent ranges non identical
                        if (this.versionPosition[currentRange].CheckVector == GroupDictionary.activeOptions && this.versionPosition[index].CheckVector == GroupDictionary.activeOptions)
                        {
                            //merge single-range to list
                            if (this.InsertXmlFile(this.versionPosition[currentRange].NavigateGroup) && this.InsertXmlFile(this.versionPosition[index].NavigateGroup))
                            {
                                // Two touching singles with unrelated values become one list entry
                                // whose base points at their two pooled values.
                                this.versionPosition[currentRange].CheckVector = GroupDictionary.messageCount;
                                this.versionPosition[currentRange].OrderMenuItem = (ushort)(this.versionPosition[index].BuildAspect - this.versionPosition[currentRange].CheckNode);
                                // Both values were just appended, so the list starts two positions
                                // before the pool's current end.
                                this.versionPosition[currentRange].NavigateGroup = (ushort)(this.pathSet.Count - 2);
                            }
                            else
                            {
                                // If the pool cannot take the values, both singles stay separate.
                                this.versionPosition[++currentRange] = this.versionPosition[index];
                            }
                        }
                        else if (this.versionPosition[currentRange].CheckVector == GroupDictionary.messageCount && this.versionPosition[index].CheckVector == GroupDictionary.activeOptions)
                        {
                            // A single that touches a list is added to that list when the list
                            // would still stay within 16383 codes.
                            if (this.versionPosition[index].BuildAspect - this.versionPosition[currentRange].CheckNode <= 16383)
                            {
                                // The span is widened only after the value has really been pooled,
                                // so list positions and pool contents stay aligned.
                                if (this.InsertXmlFile(this.versionPosition[index].NavigateGroup))
                                {
                                    this.versionPosition[currentRange].OrderMenuItem = (ushort)(this.versionPosition[index].BuildAspect - this.versionPosition[currentRange].CheckNode);
                                }
                                else
                                {
                                    this.versionPosition[++currentRange] = this.versionPosition[index];
                                }
                            }
                            else
                            {
                                this.versionPosition[++currentRange] = this.versionPosition[index];
                            }
                        }
                        else
                        {
                            this.versionPosition[++currentRange] = this.versionPosition[index];
                        }
                    }


                }
                else
                {
                    // Entries that do not touch are always kept separate.
                    this.versionPosition[++currentRange] = this.versionPosition[index];
                }

                index++;
            }

        }

        /// <summary>
        /// Reads up to four bytes from activeOptions starting at parentFilter and returns the first
        /// prefix that falls inside a code-length range of the same byte count; messageCount gets
        /// that byte count.
        /// </summary>
        internal int CheckDomain(byte[] activeOptions, int parentFilter, out int messageCount)
        {
            int code = 0;
            // Near the end of the buffer fewer bytes are tried; an offset at or past the end tries
            // none and falls through to the miss result.
            int n = Math.Min(activeOptions.Length - parentFilter, 4);
            //1, 2, 3 or 4 codespaces are implemented
            //length of code can be 1, 2, 3 or 4

            for (int i = 0; i < n; i++)
            {
                int index = 0;
                // Builds the code big-endian one byte at a time. The bytes 0x01 0x02 give 1 after
                // the first step and 258 after the second.
                code = (code << 8) | activeOptions[i + parentFilter];

                while (index < this.cancelID.Count)
                {
                    // A range only matches a code of exactly its own byte length, so a short
                    // prefix cannot match a range meant for longer codes.
                    if (this.cancelID[index].IncreaseDevice == i + 1)
                    {
                        // Bounds are inclusive, and the first matching range in list order wins.
                        if (code >= this.cancelID[index].CheckNode && code <= this.cancelID[index].OrderMenuItem)
                        {
                            //code found
                            messageCount = i + 1;
                            return code;
                        }
                    }

                    index++;
                }
            }

            // On a miss, one byte is reported as consumed and the code is 0, so the caller still
            // moves forward.
            messageCount = 1;
            return 0;
        }

        /// <summary>
        /// Maps one code to one value by binary search over the sorted entries and returns -1 when
        /// nothing gives a value. It needs OrderProcess to have run.
        /// </summary>
        internal int ClearMenu(int activeOptions)
        {
            int begin = 0;
            int end = this.versionPosition.Count - 1;

            while (begin <= end)
            {
                // Midpoint by shift; the list count keeps begin + end well inside int range.
                int runIndex = (begin + end) >> 1;

                // The entry's CheckNode and BuildAspect act as the inclusive first and last code
                // it covers.
                if (activeOptions < this.versionPosition[runIndex].CheckNode)
                {
                    end = runIndex - 1;
                }
                else if (activeOptions > this.versionPosition[runIndex].BuildAspect)
                {
                    begin = runIndex + 1;
                }
                else
                {
                    //specialization found
                    int startAfmShift = activeOptions - this.versionPosition[runIndex].CheckNode + this.versionPosition[runIndex].NavigateGroup;

                    // For list entries the offset is a pool position, not the value. With start
                    // 20, base 7 and code 22, the result is pool entry 9.
                    if (this.versionPosition[runIndex].CheckVector == GroupDictionary.messageCount)
                    {
                        //list
                        if (startAfmShift < 0 || startAfmShift >= this.pathSet.Count)
                        {
                            return -1;//notdef
                        }

                        // The pool value is returned as the mapped value.
                        return this.pathSet[startAfmShift];
                    }

                    // This kind holds a value sequence that only AddStub can return, so a
                    // single-value lookup reports none.
                    if (this.versionPosition[runIndex].CheckVector == GroupDictionary.cancelID)
                    {
                        return -1;//notdef
                    }

                    // Range and single entries give the value directly; with start 100, base 500
                    // and code 103 the result is 503.
                    return startAfmShift;
                }
            }

            //check parent
            if (this.parentFilter != null)
            {
                // Misses are passed on to the parent table, which searches its own entries the
                // same way.
                return this.parentFilter.ClearMenu(activeOptions);
            }

            // With no parent, -1 signals that no value is mapped.
            return -1;//notdef
        }

        /// <summary>
        /// Works like ClearMenu but writes values into parentFilter and returns how many it wrote,
        /// so one code can give several values. Writing the first value assumes the array has at
        /// least one slot.
        /// </summary>
        internal int AddStub(int activeOptions, int[] parentFilter)
        {
            int begin = 0;
            int end = this.versionPosition.Count - 1;
            int currInit;
            int valueIndex;
            int valuesCount;

            while (begin <= end)
            {
                // Same inclusive binary search as ClearMenu, and it needs the same sort order.
                int runIndex = (begin + end) >> 1;

                if (activeOptions < this.versionPosition[runIndex].CheckNode)
                {
                    end = runIndex - 1;
                }
                else if (activeOptions > this.versionPosition[runIndex].BuildAspect)
                {
                    begin = runIndex + 1;
                }
                else
                {
                    //specialization found
                    currInit = activeOptions - this.versionPosition[runIndex].CheckNode + this.versionPosition[runIndex].NavigateGroup;

                    // A list entry gives one value taken from the pool at the code's offset.
                    if (this.versionPosition[runIndex].CheckVector == GroupDictionary.messageCount)
                    {
                        //list
                        if (currInit < 0 || currInit >= this.pathSet.Count)
                        {
                            // A pool position outside the pool gives zero values rather than an
                            // exception.
                            return 0;
                        }

                        parentFilter[0] = this.pathSet[currInit];
                        return 1;
                    }

                    // For this kind the code's offset is ignored, and every code in the entry
                    // gives the same sequence.
                    if (this.versionPosition[runIndex].CheckVector == GroupDictionary.cancelID)
                    {
                        // The base points at a pool slot holding a count, followed by that many
                        // values.
                        valuesCount = this.versionPosition[runIndex].NavigateGroup;

                        // A count slot past the pool end gives zero values.
                        if (valuesCount >= this.pathSet.Count)
                        {
                            return 0;
                        }

                        // Stops at the stored count, at the pool end or when the output array is
                        // full, whichever comes first. With count 3 and a two-slot array, two
                        // values are written.
                        for (valueIndex = 0; valueIndex < this.pathSet[valuesCount] && valuesCount + valueIndex + 1 < this.pathSet.Count && valueIndex < parentFilter.Length; )
                        {
                            parentFilter[valueIndex] = this.pathSet[valuesCount + valueIndex + 1];
                            valueIndex++;
                        }

                        // The count actually written may be lower than the stored count.
                        return valueIndex;
                    }

                    //single
                    parentFilter[0] = currInit;
                    // Range and single entries give exactly one value.
                    return 1;
                }
            }

            //check parent
            if (this.parentFilter != null)
            {
                // Misses are passed on to the parent chain, as in ClearMenu.
                return this.parentFilter.AddStub(activeOptions, parentFilter);
            }

            return 0;
        }

        /// <summary>
        /// Builds an identity table in which every two-byte value 0 through 65535 maps to itself.
        /// activeOptions sets the flag and picks the name ending, and parentFilter is the byte
        /// length of the only code-length range.
        /// </summary>
        internal static TeltanexTable UncheckEmulator(bool activeOptions, int parentFilter)
        {
            // The name is joined from PathSite.ClearVector pieces chosen by the flag.
            TeltanexTable table = new TeltanexTable()
            {
                BuildAspect = PathSite.ClearVector(144) + (activeOptions ? PathSite.ClearVector(166) : PathSite.ClearVector(163)),
                NavigateGroup = activeOptions
            };

            //build table
            table.FindPane.Add(new QueueEventArgs((ushort)parentFilter, 0, 65535));
            // One call covers the whole 0–65535 span; PrintXmlFile splits it into pieces of at
            // most 16383 codes, each with its own base.
            table.ClearBookmark(0, 65535, 0);

            //optimize table
            table.OrderProcess();

            // OrderProcess has already run, so the table can be used for lookups right away.
            return table;
        }

        /// <summary>
        /// Parses a stream token by token into a new table, adding code-length ranges and mapping
        /// entries, then optimizes it. The stream's decoded form is read through StubQueue.
        /// </summary>
        internal static TeltanexTable DetachQueue(PdfCosStream activeOptions)
        {
            TeltanexTable table = new TeltanexTable();
            table.NavigateGroup = true;

            // Each token's bytes are read into this buffer, whose size limits how long a single
            // token can be.
            byte[] buffer = new byte[16384];

            bool inCodeSpaseRange = false;
            bool inBFRange = false;
            bool inBFChar = false;

            // The decoded stream is cast with as, so a stream of another type reaches StubQueue as
            // null.
            PdfBlockStream stream = activeOptions.DecodedStream as PdfBlockStream;

            bool finish = false;
            int valLen = 0;
            int valIndex = 0;
            // Holds the values and byte lengths of the token group being read, two slots per
            // token; only the first six are used.
            ushort[] valueTable = new ushort[128];
            StubQueue reader = new StubQueue(stream);
            DeploymentConverter tokenType = DeploymentConverter.variableHandle;

            while (!finish)
            {
                // Returns the token's byte count and reports its type through tokenType.
                valLen = reader.RebuildSolution(buffer, out tokenType);

                // A negative length ends parsing, and so does the variableHandle token type below;
                // the entries collected so far are kept.
                if (valLen < 0)
                {
                    finish = true;
                    break;
                }

                if (tokenType == DeploymentConverter.variableHandle)
                {
                    finish = true;
                    break;
                }

                // Keywords are compared after trimming, against strings from PathSite.ClearVector.
                string tokenStr = Encoding.UTF8.GetString(buffer, 0, valLen).Trim();

                // Each keyword starts or ends one of three collection states; the start keywords
                // also reset the group index, so a partly read group is dropped.
                if (tokenStr == PathSite.ClearVector(169))
                {
                    inBFChar = true;
                    valIndex = 0;
                }
                else if (tokenStr == PathSite.ClearVector(208))
                {
                    inBFChar = false;
                }
                else if (tokenStr == PathSite.ClearVector(243))
                {
                    inCodeSpaseRange = true;
                    valIndex = 0;
                }
                else if (tokenStr == PathSite.ClearVector(268))
                {
                    inBFRange = true;
                    valIndex = 0;
                }
                else if (tokenStr == PathSite.ClearVector(295))
                {
                    inCodeSpaseRange = false;
                }
                else if (tokenStr == PathSite.ClearVector(316))
                {
                    inBFRange = false;
                }
                else if (inBFChar)
                {
                    // In this state tokens are read as raw one- or two-byte codes, each followed
                    // by its length.
                    valueTable[valIndex++] = ReduceSymbol(buffer, valLen);
                    valueTable[valIndex++] = (ushort)valLen;

                    // Two tokens make one code-length range of the first token's byte length,
                    // running from the first value to the second.
                    if (valIndex == 4)
                    {
                        //add codespace range
                        table.FindPane.Add(new QueueEventArgs(valueTable[1], valueTable[0], valueTable[2]));
                        valIndex = 0;
                    }
                }
                else if (inCodeSpaseRange || inBFRange)
                {
                    // Tokens of type currentAddress are taken as raw bytes, and all others as
                    // decimal numbers.
                    if (tokenType == DeploymentConverter.currentAddress)
                    {
                        valueTable[valIndex++] = ReduceSymbol(buffer, valLen);
                    }
                    else
                    {
                        valueTable[valIndex++] = (ushort)UnregisterAddin(buffer, valLen);
                    }
                    valueTable[valIndex++] = (ushort)valLen;
                    // Two tokens (four slots) finish a group in the inCodeSpaseRange state: the
                    // first code maps alone to the second value.
                    if (valIndex == 4)
                    {
                        if (inCodeSpaseRange)
                        {
                            table.PrintXmlFile(valueTable[0], valueTable[0], GroupDictionary.activeOptions, valueTable[2]);
                            valIndex = 0;
                        }
                        else if (!inBFRange)
                        {
                            valIndex = 0;
                        }
                    }

                    // Three tokens (six slots) finish a group in the inBFRange state: codes from
                    // the first value through the second map to values counting up from the third.
                    if (valIndex == 6)
                    {
                        if (inBFRange)
                        {
                            table.PrintXmlFile(valueTable[0], valueTable[2], GroupDictionary.parentFilter, valueTable[4]);
                        }
                        valIndex = 0;
                    }
                }
            }



            //optimize table
            table.OrderProcess();

            return table;
        }

        /// <summary>
        /// Reads one token from the stream into parentFilter and returns its length. Leading space,
        /// line feed, carriage return and tab bytes are skipped, and reading stops at the next such
        /// byte, at the end of the stream or when the buffer is full.
        /// </summary>
        private static int ExtractFile(Stream activeOptions, byte[] parentFilter)
        {
            int n = 0;
            int val = 0;
            bool s = false;

            // A full buffer ends the token early, and the rest of it stays in the stream.
            while (n < parentFilter.Length)
            {
                val = activeOptions.ReadByte();

                if (val == -1)
                {
                    break;
                }
                // s records that a token byte has been seen, so whitespace before the token is
                // skipped and whitespace after it ends the token.
                if (val == 32 || val == 10 || val == 13 || val == 9)
                {
                    if (!s)
                    {
                        continue;
                    }

                    break;
                }

                parentFilter[n++] = (byte)val;
                s = true;
            }

            return n;
        }

        /// <summary>
        /// Turns the first one or two buffer bytes into a code, big-endian; 0x12 0x34 gives 4660.
        /// Any other length returns 0.
        /// </summary>
        private static ushort ReduceSymbol(byte[] activeOptions, int parentFilter)
        {
            ushort symbol = 0;

            if (parentFilter == 1)
            {
                symbol = activeOptions[0];
            }
            else if (parentFilter == 2)
            {
                symbol = (ushort)((256 * activeOptions[0]) + activeOptions[1]);
            }

            return symbol;
        }

        /// <summary>
        /// Reads the first parentFilter bytes as ASCII decimal digits, from the rightmost up. "123"
        /// gives 3 + 2·10 + 1·100 = 123.
        /// </summary>
        private static int UnregisterAddin(byte[] activeOptions, int parentFilter)
        {
            int val = 0;
            int m = 1;

            // Each byte counts as its value minus 48 times its place value, with no sign handling.
            for (int i = parentFilter - 1; i >= 0; i--)
            {
                val += (activeOptions[i] - 48) * m;
                m *= 10;
            }

            return val;
        }

        /// <summary>
        /// Returns a built-in table chosen by exact, case-sensitive comparison of the name with
        /// PathSite.ClearVector strings. Several names lead to the same builder.
        /// </summary>
        internal static TeltanexTable DeleteQueue(string activeOptions)
        {
            TeltanexTable cmap = null;

            // Names are checked in order, and the first equal string picks the builder.
            if (activeOptions == PathSite.ClearVector(339))
            {
                cmap = UnregisterOptions();
            }
            else if (activeOptions == PathSite.ClearVector(372))
            {
                cmap = OpenTreeNode();
            }
            else if (activeOptions == PathSite.ClearVector(403))
            {
                cmap = ReplaceBitmap();
            }
            else if (activeOptions == PathSite.ClearVector(440))
            {
                cmap = ReplaceBitmap();
            }
            else if (activeOptions == PathSite.ClearVector(477))
            {
                cmap = SavePane();
            }
            else if (activeOptions == PathSite.ClearVector(514))
            {
                cmap = PublishCommand();
            }
            else if (activeOptions == PathSite.ClearVector(539))
            {
                cmap = OpenPane();
            }
            else if (activeOptions == PathSite.ClearVector(564))
            {
                cmap = OpenPane();
            }
            else if (activeOptions == PathSite.ClearVector(589))
            {
                cmap = SearchDatabase();
            }
            else if (activeOptions == PathSite.ClearVector(616))
            {
                cmap = RemoveView();
            }
            else if (activeOptions == PathSite.ClearVector(645))
            {
                cmap = CloseDialog();
            }
            else if (activeOptions == PathSite.ClearVector(676))
            {
                cmap = Exit();
            }
            else if (activeOptions == PathSite.ClearVector(703))
            {
                cmap = DisconnectClient();
            }
            else if (activeOptions == PathSite.ClearVector(730))
            {
                cmap = AllocateClient();
            }
            else if (activeOptions == PathSite.ClearVector(759))
            {
                cmap = IncreaseStore();
            }
            else if (activeOptions == PathSite.ClearVector(780))
            {
                cmap = IncreaseStore();
            }
            else if (activeOptions == PathSite.ClearVector(803))
            {
                cmap = PublishStore();
            }
            else if (activeOptions == PathSite.ClearVector(820))
            {
                cmap = PublishStore();
            }
            else if (activeOptions == PathSite.ClearVector(837))
            {
                cmap = ViewMemory();
            }
            else if (activeOptions == PathSite.ClearVector(858))
            {
                cmap = JoinFile();
            }
            else if (activeOptions == PathSite.ClearVector(879))
            {
                cmap = FindRegistry();
            }
            else if (activeOptions == PathSite.ClearVector(908))
            {
                cmap = ConnectDomain();
            }
            else if (activeOptions == PathSite.ClearVector(937))
            {
                cmap = UnregisterDatabase();
            }
            else if (activeOptions == PathSite.ClearVector(972))
            {
                cmap = FindRegistry();
            }
            else if (activeOptions == PathSite.ClearVector(1003))
            {
                cmap = UnregisterReference();
            }
            else if (activeOptions == PathSite.ClearVector(1028))
            {
                cmap = ShowPage();
            }
            else if (activeOptions == PathSite.ClearVector(1049))
            {
                cmap = SearchDevice();
            }
            else if (activeOptions == PathSite.ClearVector(1074))
            {
                cmap = HideNode();
            }
            else if (activeOptions == PathSite.ClearVector(1103))
            {
                cmap = AddMemory();
            }
            else
            {
                // An unknown name throws NotSupportedException, with the name set between two
                // fixed message pieces.
                throw new NotSupportedException(PathSite.ClearVector(1130) + activeOptions + PathSite.ClearVector(1149));
            }

            // Only the builder's result is returned; nothing here sets a parent table or runs
            // OrderProcess on it.
            return cmap;
        }
    }
}
