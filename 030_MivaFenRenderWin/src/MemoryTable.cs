/*
 * Converts byte sequences into numeric values by matching them against code ranges of one to four
 * bytes, and maps each code to one value or a list of values. A table is filled either from a
 * stream of range and mapping lists (AddFunction), as an identity table (JoinActivator), or by
 * name (SaveForm). Mappings are stored as subranges that CheckWindow caps at 16383 codes wide.
 * RebuildPackage must run after the subranges are added: it sorts them and merges neighbours,
 * moving values into the shared indirect table where needed. TestToolbar then finds a code's byte
 * length, and RegisterOutline or UncheckTextFile binary-search the subranges, falling back to the
 * ConnectGroup table when nothing matches.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Table of code ranges and of the subranges that map codes to values.
    /// </summary>
    internal partial class MemoryTable
    {
        /// <summary>
        /// Initializes a new table.
        /// </summary>
        internal MemoryTable()
        {
            // All three lists start empty, so a new table answers every lookup through
            // ConnectGroup until ranges and subranges are added.
            this.mCodeRanges = new System.Collections.Generic.List<MivaFen.Render.Win.AddinStream>();
            this.mSubranges = new System.Collections.Generic.List<MivaFen.Render.Win.LineOptions>();
            this.mIndirectTable = new System.Collections.Generic.List<ushort>();
        }

        #region Internal Properties

        /// <summary>
        /// Name given to the table; JoinActivator sets it by joining two strings picked by its
        /// flag.
        /// </summary>
        internal string EditMethod
        {
            get;
            set;
        }

        /// <summary>
        /// Fallback table that RegisterOutline and UncheckTextFile consult when no subrange holds
        /// the code, so tables can form a chain.
        /// </summary>
        internal MemoryTable ConnectGroup
        {
            get;
            set;
        }

        /// <summary>
        /// Flag set to true by AddFunction and to the caller's flag by JoinActivator; it is not
        /// read anywhere in this class.
        /// </summary>
        internal bool DisposeDrive
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the list instance itself, so items a caller adds take part in later TestToolbar
        /// calls.
        /// </summary>
        internal System.Collections.Generic.List<MivaFen.Render.Win.AddinStream> BuildReference
        {
            get { return this.mCodeRanges; }
        }

        internal System.Collections.Generic.List<MivaFen.Render.Win.LineOptions> ResolveStore
        {
            get { return this.mSubranges; }
        }

        /// <summary>
        /// Exposes the same indirect list that valuesAvailable and captionSet subranges index into;
        /// changing it shifts those lookups.
        /// </summary>
        internal System.Collections.Generic.List<ushort> PrintFile
        {
            get { return this.mIndirectTable; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Appends one value to the indirect table and reports whether it fit; the 65536 cap keeps
        /// every index in 0..65535 so it can be stored in a ushort ConnectGroup.
        /// </summary>
        private bool AddIndirectEntry(ushort value)
        {
            if (this.mIndirectTable.Count >= 65536)
            {
                return false;
            }

            this.mIndirectTable.Add(value);
            return true;
        }

        /// <summary>
        /// Adds a subrange mapping codes min..max to values starting at dictValue, splitting
        /// recursively while the width exceeds 16383; every piece keeps the type passed in, and a
        /// reversed range adds nothing.
        /// </summary>
        internal void CheckWindow(ushort min, ushort max, MivaFen.Render.Win.SolutionSettings type, ushort dictValue)
        {
            if (min > max)
            {
                return;
            }

            // the range must not be wider than 16383
            if ((max - min) > 16383)
            {
                // Range is too wide; split it.
                this.CheckWindow(min, (ushort)(min + 16383), type, dictValue);
                // The second half starts its values 16383 further on, matching how far its first
                // code moved, so mapped values keep running on across the split.
                this.CheckWindow((ushort)(min + 16383), max, type, (ushort)(dictValue + 16383));
            }
            else
            {
                // Range has been split down to 16383 or less; terminate the recursion.

                var subrecord = new MivaFen.Render.Win.LineOptions();

                subrecord.UnregisterDirectory = min;
                // TogglePage holds the width, not the last code; e.g. min 100, max 200 stores
                // start 100 and width 100, with values starting at dictValue.
                subrecord.TogglePage = (ushort)(max - min);
                subrecord.EditMethod = type;
                subrecord.ConnectGroup = dictValue;

                // Subranges are appended unsorted; lookups depend on RebuildPackage sorting them
                // afterwards.
                this.mSubranges.Add(subrecord);
            }
        }

        /// <summary>
        /// Picks the subrange type from the width: a single code such as 65..65 becomes
        /// userDataCollection, while 65..90 becomes urlDisposed.
        /// </summary>
        internal void IncreaseXmlFile(ushort min, ushort max, ushort dictValue)
        {
            // Wrap the recursive function
            this.CheckWindow(min, max, ((max - min) == 0) ? MivaFen.Render.Win.SolutionSettings.userDataCollection : MivaFen.Render.Win.SolutionSettings.urlDisposed, dictValue);
        }

        /// <summary>
        /// Sorts the subranges and merges neighbouring subranges where possible.
        /// </summary>
        internal void RebuildPackage()
        {
            // Don't need to do this if there's only one range in the list
            if (this.mSubranges.Count <= 1)
            {
                return;
            }

            // Sorting is required both for the merge below, which only compares neighbours, and
            // for the binary searches in RegisterOutline and UncheckTextFile.
            this.mSubranges.Sort(MivaFen.Render.Win.LineOptions.DisposeDrive);

            // Start with next-to-first range and try to merge range before into it
            // since we're updating the list in-place, we need to keep the index of write and read.

            int iWrite = 0;

            // The first subrange is the initial merge target at the write index; each later one is
            // either folded into it or copied to the next write slot.
            int iRead = 1;
            MivaFen.Render.Win.LineOptions subrangeRead = this.mSubranges[iRead];

            for (; iRead < this.mSubranges.Count; iRead++)
            {
                if (subrangeRead.EditMethod == MivaFen.Render.Win.SolutionSettings.captionSet)
                {
                    // nothing can be added to this; simply write to list and move on
                    this.mSubranges[++iWrite] = this.mSubranges[iRead];
                }
                else if ((this.mSubranges[iWrite].JoinSelection + 1) == this.mSubranges[iRead].UnregisterDirectory)
                {
                    // Check to see if data of one subrange continues sequentially into the range next to it
                    if (((this.mSubranges[iWrite].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory) + this.mSubranges[iWrite].ConnectGroup + 1) == this.mSubranges[iRead].ConnectGroup)
                    {
                        // Reached when codes and values both run on, e.g. write covers codes
                        // 10..19 with values from 100, so its last value is 109, and read starts
                        // at code 20 with value 110.
                        if ((this.mSubranges[iWrite].EditMethod == MivaFen.Render.Win.SolutionSettings.userDataCollection) || (this.mSubranges[iWrite].EditMethod == MivaFen.Render.Win.SolutionSettings.urlDisposed))
                        {
                            // if this one and the next one are in the same, or previous are direct, just merge them to simplify
                            if ((this.mSubranges[iRead].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory) <= 16383)
                            {
                                // The merged span, from the write start to the read's last code,
                                // must stay within the same 16383 cap CheckWindow uses; e.g.
                                // 10..19 joined with 20..29 gives width 19 and becomes a direct
                                // range.
                                this.mSubranges[iWrite].EditMethod = MivaFen.Render.Win.SolutionSettings.urlDisposed;
                                this.mSubranges[iWrite].TogglePage = (ushort)(this.mSubranges[iRead].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory);
                                continue;
                            }
                        }

                        // An indirect write subrange can absorb a following single code by storing
                        // that code's value as its next indirect entry.
                        if (this.mSubranges[iWrite].EditMethod == MivaFen.Render.Win.SolutionSettings.valuesAvailable)
                        {
                            if (this.mSubranges[iRead].EditMethod == MivaFen.Render.Win.SolutionSettings.userDataCollection)
                            {
                                if ((this.mSubranges[iRead].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory) <= 16383)
                                {
                                    // This relies on the write subrange's entries being the most
                                    // recently appended ones, so the new value lands at the next
                                    // offset from its ConnectGroup.
                                    if (this.AddIndirectEntry(this.mSubranges[iRead].ConnectGroup))
                                    {
                                        this.mSubranges[iWrite].TogglePage = (ushort)(this.mSubranges[iRead].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory);
                                        continue;
                                    }
                                    else
                                    {
                                        // The indirect table is full, so the single code stays a
                                        // subrange of its own.
                                        this.mSubranges[++iWrite] = this.mSubranges[iRead];
                                        continue;
                                    }
                                }
                            }
                        }

                        if (this.mSubranges[iWrite].EditMethod == MivaFen.Render.Win.SolutionSettings.valuesAvailable)
                        {
                            if (this.mSubranges[iRead].EditMethod == MivaFen.Render.Win.SolutionSettings.urlDisposed)
                            {
                                // a range cannot be added to an indirect subrange, so just write in next
                                this.mSubranges[++iWrite] = this.mSubranges[iRead];
                                continue;
                            }
                        }

                        // just write the next one
                        this.mSubranges[++iWrite] = this.mSubranges[iRead];
                        // Any other pairing with continuous values is kept as a separate subrange.
                        continue;
                    }
                    else
                    {
                        // Codes are adjacent but values jump, so a direct range cannot cover both;
                        // two single codes can still be joined as a two-entry indirect subrange.
                        if (this.mSubranges[iWrite].EditMethod == MivaFen.Render.Win.SolutionSettings.userDataCollection)
                        {
                            if (this.mSubranges[iRead].EditMethod == MivaFen.Render.Win.SolutionSettings.userDataCollection)
                            {
                                // both sequential and both direct; have to check both indirect spaces
                                if (this.AddIndirectEntry(this.mSubranges[iWrite].ConnectGroup) && this.AddIndirectEntry(this.mSubranges[iRead].ConnectGroup))
                                {
                                    this.mSubranges[iWrite].EditMethod = MivaFen.Render.Win.SolutionSettings.valuesAvailable;
                                    this.mSubranges[iWrite].TogglePage = (ushort)(this.mSubranges[iRead].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory);
                                    // Count - 2 is the index of the first of the two entries just
                                    // appended; e.g. with 5 entries beforehand they land at 5 and
                                    // 6, ConnectGroup becomes 5, and the second code reads entry
                                    // 6.
                                    this.mSubranges[iWrite].ConnectGroup = (ushort)(this.mIndirectTable.Count - 2);
                                    continue;
                                }
                                else
                                {
                                    this.mSubranges[++iWrite] = this.mSubranges[iRead];
                                    continue;
                                }
                            }
                        }

                        // An indirect subrange can also take a single code whose value does not
                        // continue, because the table stores each value explicitly.
                        if (this.mSubranges[iWrite].EditMethod == MivaFen.Render.Win.SolutionSettings.valuesAvailable)
                        {
                            if (this.mSubranges[iRead].EditMethod == MivaFen.Render.Win.SolutionSettings.userDataCollection)
                            {
                                // the last one can still be extended a bit
                                if ((this.mSubranges[iRead].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory) <= 16383)
                                {
                                    if (this.AddIndirectEntry(this.mSubranges[iRead].ConnectGroup))
                                    {
                                        this.mSubranges[iWrite].TogglePage = (ushort)(this.mSubranges[iRead].JoinSelection - this.mSubranges[iWrite].UnregisterDirectory);
                                        continue;
                                    }
                                    else
                                    {
                                        this.mSubranges[++iWrite] = this.mSubranges[iRead];
                                        continue;
                                    }
                                }
                            }
                        }

                        // Values jump and no merge rule applies, so the read subrange is kept as
                        // it is.
                        this.mSubranges[++iWrite] = this.mSubranges[iRead];
                        continue;
                    }
                }
                else
                {
                    // The codes leave a gap, so the two subranges cannot be merged.
                    this.mSubranges[++iWrite] = this.mSubranges[iRead];
                }
            }

            // Items after the write index are leftovers from the in-place compaction and are
            // removed, leaving only the merged list.
            this.mSubranges.RemoveRange(iWrite + 1, this.mSubranges.Count - (iWrite + 1));
        }

        /// <summary>
        /// Reads a code of up to four bytes from the buffer and checks it against the code ranges.
        /// </summary>
        /// <param name="buff">buffer to test.</param>
        /// <param name="index">index to start test at.</param>
        /// <param name="codeLength">number of bytes of the matched code, 1 if no code matched.</param>
        /// <returns>code value if matching data is found, 0 if no matching data.</returns>
        internal int TestToolbar(byte[] buff, int index, out int codeLength)
        {
            int data = 0;

            // Reads at most four bytes and fewer near the end, e.g. two bytes when index is Length
            // - 2; with nothing left the loop is skipped and no code matches.
            int ct = System.Math.Min(buff.Length - index, 4);
            for (int i = 0; i < ct; i++)
            {
                // Bytes are joined big-endian, so 0x81 then 0x40 gives 0x8140 after the second
                // byte.
                data = (data << 8) | buff[i + index];

                for (int j = 0; j < this.mCodeRanges.Count; j++)
                {
                    // Only ranges whose byte count equals the bytes read so far are tested, so
                    // 0x00 0x41 read as two bytes does not match a one-byte range holding 0x41;
                    // the shortest match wins.
                    if (this.mCodeRanges[j].CheckStub == (i + 1))
                    {
                        if (data >= this.mCodeRanges[j].UnregisterDirectory && data <= this.mCodeRanges[j].TogglePage)
                        {
                            codeLength = (i + 1);
                            return data;
                        }
                    }
                }
            }

            // With no match at any length, one byte is reported as consumed so the caller can step
            // past it.
            codeLength = 1;
            return 0;
        }

        /// <summary>
        /// Maps a code to one value by binary search over the sorted subranges; returns -1 for
        /// captionSet subranges or when neither this table nor its fallback chain holds the code.
        /// </summary>
        internal int RegisterOutline(int index)
        {
            // binary search
            int min = 0;
            // An empty subrange list gives max = -1, so the search is skipped and the fallback
            // runs.
            int max = this.mSubranges.Count - 1;
            while (min <= max)
            {
                // Halving only works because RebuildPackage left the subranges sorted by start
                // code without overlap; JoinSelection is treated as each subrange's last code.
                int mid = (min + max) >> 1;
                if (index < this.mSubranges[mid].UnregisterDirectory)
                {
                    max = mid - 1;
                }
                else if (index > this.mSubranges[mid].JoinSelection)
                {
                    min = mid + 1;
                }
                else
                {
                    // Offset into the subrange plus its base; e.g. start 0x20 with base 1 maps
                    // code 0x41 to 33 + 1 = 34.
                    int pIndex = index - this.mSubranges[mid].UnregisterDirectory + this.mSubranges[mid].ConnectGroup;
                    if (this.mSubranges[mid].EditMethod == MivaFen.Render.Win.SolutionSettings.valuesAvailable)
                    {
                        // For indirect subranges that sum is an index into the indirect table
                        // rather than the value itself.
                        return this.mIndirectTable[pIndex];
                    }
                    if (this.mSubranges[mid].EditMethod == MivaFen.Render.Win.SolutionSettings.captionSet)
                    {
                        // A captionSet subrange maps to several values, which only UncheckTextFile
                        // can return.
                        return -1;
                    }

                    return pIndex;
                }
            }

            if (this.ConnectGroup != null)
            {
                // The fallback table runs the same search, recursing along the chain.
                return this.ConnectGroup.RegisterOutline(index);
            }

            return -1;
        }

        /// <summary>
        /// Writes every value for a code into walkArray and returns how many were written, 0 when
        /// no table in the chain holds the code; walkArray must be large enough for the longest
        /// list.
        /// </summary>
        internal int UncheckTextFile(int index, int[] walkArray)
        {
            // binary search
            int min = 0;
            int max = this.mSubranges.Count - 1;
            while (min <= max)
            {
                int mid = (min + max) >> 1;
                if (index < this.mSubranges[mid].UnregisterDirectory)
                {
                    max = mid - 1;
                }
                else if (index > this.mSubranges[mid].JoinSelection)
                {
                    min = mid + 1;
                }
                else
                {
                    int pIndex = index - this.mSubranges[mid].UnregisterDirectory + this.mSubranges[mid].ConnectGroup;
                    if (this.mSubranges[mid].EditMethod == MivaFen.Render.Win.SolutionSettings.valuesAvailable)
                    {
                        // An indirect subrange gives exactly one value, read from the table at the
                        // computed index.
                        walkArray[0] = this.mIndirectTable[pIndex];
                        return 1;
                    }

                    if (this.mSubranges[mid].EditMethod == MivaFen.Render.Win.SolutionSettings.captionSet)
                    {
                        // For captionSet, ConnectGroup points at a length-prefixed run: the entry
                        // at dataIndex is the count n, and the n values follow it.
                        int dataIndex = this.mSubranges[mid].ConnectGroup;
                        for (int i = 0; i < this.mIndirectTable[dataIndex]; i++)
                        {
                            walkArray[i] = this.mIndirectTable[dataIndex + (i + 1)];
                        }

                        // The count is returned as stored, so a run with count 0 writes nothing
                        // and returns 0.
                        return this.mIndirectTable[dataIndex];
                    }

                    // Direct subranges report the computed value itself as the one result.
                    walkArray[0] = pIndex;
                    return 1;
                }
            }

            if (this.ConnectGroup != null)
            {
                return this.ConnectGroup.UncheckTextFile(index, walkArray);
            }

            return 0;
        }

        /// <summary>
        /// Builds a table that reads codes over the whole 0..65535 span and maps each code to
        /// itself.
        /// </summary>
        internal static MemoryTable JoinActivator(bool AttributeFlags, int index)
        {
            MemoryTable joiner = new MemoryTable();
            joiner.EditMethod = PathAttribute.UpdateGroup(44724) + ((AttributeFlags) ? (PathAttribute.UpdateGroup(30511)) : (PathAttribute.UpdateGroup(30553)));

            joiner.DisposeDrive = AttributeFlags;
            // The index argument goes into the same constructor slot that AddFunction fills with a
            // code's byte length.
            joiner.BuildReference.Add(new AddinStream((ushort)index, 0, 65535));
            // Identity mapping with values from 0; CheckWindow splits it into pieces of at most
            // 16383 codes, and the merge cannot rejoin them past that cap.
            joiner.IncreaseXmlFile(0, 65535, 0);
            joiner.RebuildPackage();

            return joiner;
        }

        /// <summary>
        /// Builds a table from the code range and mapping lists stored in a stream.
        /// </summary>
        /// <param name="cosStream">stream holding the lists.</param>
        /// <returns>Table for conversions.</returns>
        internal static MemoryTable AddFunction(PdfCosStream cosStream)
        {
            // Builds a table by reading tokens one at a time and switching between a code-range
            // section and the two mapping sections on marker tokens.
            MemoryTable joiner = new MemoryTable();
            joiner.DisposeDrive = true;

            var attribute = false;
            var initial = false;
            var selection = false;

            // One token of up to 16384 bytes is read into this buffer at a time.
            byte[] buff = new byte[16384];

            PdfBlockStream stream = cosStream.DecodedStream as MivaFen.Core.PdfBlockStream;
            bool go = false;

            int len = 0;
            int count = 0;
            // Holds value and byte-length pairs: two tokens fill four slots, three fill six.
            ushort[] row = new ushort[128];

            MivaFen.Render.Win.SelectionContext context = new MivaFen.Render.Win.SelectionContext(stream);
            MivaFen.Render.Win.DriveSite drive = MivaFen.Render.Win.DriveSite.keywords;

            while (!go)
            {
                // Returns the token's length and reports its kind through drive.
                len = context.BuildReference(buff, out drive);

                // A negative length or a keywords token ends parsing; RebuildPackage still runs on
                // what was read.
                if (len < 0 || drive == MivaFen.Render.Win.DriveSite.keywords)
                {
                    go = true;
                    break;
                }

                // Tokens are compared as trimmed UTF-8 text against the section markers.
                var field = System.Text.Encoding.UTF8.GetString(buff, 0, len).Trim();

                // Each section start resets count so leftovers from an earlier section cannot pair
                // with the new tokens.
                if (field == PathAttribute.UpdateGroup(44743))
                {
                    selection = true;
                    count = 0;
                }
                else if (field == PathAttribute.UpdateGroup(44782))
                {
                    selection = false;
                }
                else if (field == PathAttribute.UpdateGroup(44817))
                {
                    attribute = true;
                    count = 0;
                }
                else if (field == PathAttribute.UpdateGroup(44842))
                {
                    initial = true;
                    count = 0;
                }
                else if (field == PathAttribute.UpdateGroup(44869))
                {
                    attribute = false;
                }
                else if (field == PathAttribute.UpdateGroup(44890))
                {
                    initial = false;
                }
                else if (selection)
                {
                    // Each code-range token stores its value and its byte length, e.g. bytes 0x81
                    // 0x40 store 0x8140 and 2.
                    row[count++] = ParseBinaryNumber(buff, len);
                    row[count++] = (ushort)len;
                    if (count == 4)
                    {
                        // After two tokens the range uses the first token's byte length with low
                        // row[0] and high row[2], e.g. 0x8140 and 0x9FFC give AddinStream(2,
                        // 0x8140, 0x9FFC).
                        joiner.BuildReference.Add(new AddinStream(row[1], row[0], row[2]));
                        count = 0;
                    }
                }
                else if ((attribute || initial))
                {
                    // Tokens of kind outputPosition are read as raw bytes; other kinds are read as
                    // decimal text.
                    if (drive == MivaFen.Render.Win.DriveSite.outputPosition)
                    {
                        row[count++] = ParseBinaryNumber(buff, len);
                    }
                    else
                    {
                        row[count++] = (ushort)ParseDecimalNumber(buff, len);
                    }

                    row[count++] = (ushort)len;

                    if (count == 4)
                    {
                        if (attribute)
                        {
                            // In the single-mapping section a code and value pair becomes a
                            // one-code direct subrange.
                            joiner.CheckWindow(row[0], row[0], MivaFen.Render.Win.SolutionSettings.userDataCollection, row[2]);
                            count = 0;
                        }
                        else if (!initial)
                        {
                            // we are not in any list, clear
                            count = 0;
                        }
                    }

                    // In the range section three tokens, low, high and first value, make one
                    // subrange.
                    if (count == 6)
                    {
                        if (initial)
                        {
                            // A range wider than 16383 is split by CheckWindow with values running
                            // on across the pieces.
                            joiner.CheckWindow(row[0], row[2], MivaFen.Render.Win.SolutionSettings.urlDisposed, row[4]);
                        }

                        count = 0;
                    }
                }
            }

            // Sorting and merging must happen before the table is used for lookups.
            joiner.RebuildPackage();
            return joiner;
        }

        /// <summary>
        /// Reads one whitespace-delimited token into buff, skipping leading spaces, tabs and line
        /// breaks; it stops at the next whitespace, at the end of the stream or when buff is full,
        /// and returns the length, 0 when nothing but whitespace remained.
        /// </summary>
        private static int OrderReference(System.IO.Stream streamValue, byte[] buff)
        {
            int i = 0;
            int b = 0;

            bool go = false;
            while (i < buff.Length)
            {
                b = streamValue.ReadByte();
                if (b == -1)
                {
                    break;
                }

                if (b == ' ' || b == '\n' || b == '\r' || b == '\t')
                {
                    if (go)// whitespace
                    {
                        break;
                    }

                    continue;
                }

                buff[i++] = (byte)b;
                go = true;
            }

            return i;
        }

        /// <summary>
        /// Reads a big-endian value from one or two raw bytes; any other length gives 0.
        /// </summary>
        private static ushort ParseBinaryNumber(byte[] buff, int len)
        {
            ushort val = 0;

            if (len == 1)
            {
                val = buff[0];
            }
            else if (len == 2)
            {
                // E.g. bytes 0x12 0x34 give 0x12 * 256 + 0x34 = 0x1234.
                val = (ushort)(buff[0] * 256 + buff[1]);
            }

            return val;
        }

        private static int ParseDecimalNumber(byte[] buff, int len)
        {
            int result = 0;
            int power = 1;

            // Walks digits from the right with a growing power of ten, e.g. "123" gives 3 + 20 +
            // 100 = 123; every byte is treated as an ASCII digit.
            for (int i = len - 1; i >= 0; i--)
            {
                result += (int)(buff[i] - '0') * power;
                power *= 10;
            }

            return result;
        }

        /// <summary>
        /// Returns a table built in for a given name; the length and one character narrow the
        /// candidates before the full string comparison.
        /// </summary>
        internal static MemoryTable SaveForm(string name)
        {
            if (name != null)
            {
                switch (name.Length)
                {
                    case 15:
                        switch (name[4])
                        {
                            case 'C':
                                if (name == PathAttribute.UpdateGroup(44913))
                                {
                                    return IncreaseDeployment();
                                }
                                break;

                            case 'J':
                                if (name == PathAttribute.UpdateGroup(44944))
                                {
                                    return FreePackage();
                                }
                                break;

                            case 'b':
                                if (name == PathAttribute.UpdateGroup(41542))
                                {
                                    return InsertClient();
                                }
                                break;
                        }
                        break;

                    case 18:
                        switch (name[7])
                        {
                            case 'J':
                                // Two different names lead to the same builder here, as with the
                                // FreePackage, AllocateStore and ReplaceReference cases.
                                if (name == PathAttribute.UpdateGroup(41573) || name == PathAttribute.UpdateGroup(41610))
                                {
                                    return ShowDialog();
                                }
                                break;

                            case 'K':
                                if (name == PathAttribute.UpdateGroup(41647))
                                {
                                    return SplitMenu();
                                }
                                break;
                        }
                        break;

                    case 12:
                        switch (name[4])
                        {
                            case 'm':
                                if (name == PathAttribute.UpdateGroup(45075))
                                {
                                    return DeleteNetwork();
                                }
                                break;

                            case 'p':
                                if (name == PathAttribute.UpdateGroup(45050))
                                {
                                    return InsertXmlFile();
                                }
                                break;

                            case 's':
                                if (name == PathAttribute.UpdateGroup(45000) || name == PathAttribute.UpdateGroup(45025))
                                {
                                    return ShowDockingPane();
                                }
                                break;

                            case 'v':
                                if (name == PathAttribute.UpdateGroup(44975))
                                {
                                    return ClearDirectory();
                                }
                                break;
                        }
                        break;

                    case 13:
                        switch (name[4])
                        {
                            case 'G':
                                if (name == PathAttribute.UpdateGroup(45127))
                                {
                                    return CloseAssistant();
                                }
                                if (name == PathAttribute.UpdateGroup(45154))
                                {
                                    return LoadPackage();
                                }
                                break;

                            case 'K':
                                if (name == PathAttribute.UpdateGroup(45181))
                                {
                                    return AttachBuilder();
                                }
                                break;

                            case 's':
                                if (name == PathAttribute.UpdateGroup(45100))
                                {
                                    return CheckSelection();
                                }
                                break;
                        }
                        break;

                    case 14:
                        switch (name[4])
                        {
                            case 'C':
                                if (name == PathAttribute.UpdateGroup(45208))
                                {
                                    return ShowMenuItem();
                                }
                                break;

                            case 'G':
                                if (name == PathAttribute.UpdateGroup(45237))
                                {
                                    return CheckDockingPane();
                                }
                                break;

                            case 'H':
                            case 'I':
                                break;

                            case 'J':
                                if (name == PathAttribute.UpdateGroup(45266))
                                {
                                    return FreePackage();
                                }
                                if (name == PathAttribute.UpdateGroup(45295))
                                {
                                    return UncheckPane();
                                }
                                break;

                            case 'K':
                                if (name == PathAttribute.UpdateGroup(45324))
                                {
                                    return SearchServer();
                                }
                                break;
                        }
                        break;

                    case 10:
                        switch (name[1])
                        {
                            case 'E':
                                if (name == PathAttribute.UpdateGroup(45353))
                                {
                                    return DisconnectAspect();
                                }
                                if (name == PathAttribute.UpdateGroup(45374))
                                {
                                    return DeployPath();
                                }
                                break;

                            case 'G':
                                if (name == PathAttribute.UpdateGroup(41352))
                                {
                                    return ReplaceReference();
                                }
                                break;

                            case 'K':
                                if (name == PathAttribute.UpdateGroup(45395))
                                {
                                    return ReplaceDrive();
                                }
                                break;
                        }
                        break;

                    case 8:
                        switch (name[7])
                        {
                            case 'H':
                                if (name == PathAttribute.UpdateGroup(45439))
                                {
                                    return AllocateStore();
                                }
                                break;

                            case 'V':
                                if (name == PathAttribute.UpdateGroup(45456))
                                {
                                    return AllocateStore();
                                }
                                break;
                        }
                        break;

                    case 16:
                        if (name == PathAttribute.UpdateGroup(41509))
                        {
                            return DisablePartition();
                        }
                        break;

                    case 11:
                        if (name == PathAttribute.UpdateGroup(45416))
                        {
                            return ReplaceReference();
                        }
                        break;

                    case 17:
                        if (name == PathAttribute.UpdateGroup(45473))
                        {
                            return ResolveVector();
                        }
                        break;
                }
            }

            // A null name, an unmatched length or character, or a failed full comparison all end
            // here with NotSupportedException.
            throw new System.NotSupportedException(PathAttribute.UpdateGroup(45508) + name + PathAttribute.UpdateGroup(45527));
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Byte-length-tagged code ranges that TestToolbar checks in list order.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Render.Win.AddinStream> mCodeRanges;
        /// <summary>
        /// Subranges mapping codes to values; they are sorted and non-overlapping only after
        /// RebuildPackage.
        /// </summary>
        private System.Collections.Generic.List<MivaFen.Render.Win.LineOptions> mSubranges;
        /// <summary>
        /// Shared value store for indirect subranges and length-prefixed lists, capped at 65536
        /// entries by AddIndirectEntry.
        /// </summary>
        private System.Collections.Generic.List<ushort> mIndirectTable;

        #endregion
    }
}
