/*
 * Builds and queries tables that turn byte sequences into integer codes and map those codes to one
 * or more 16-bit values. A queue holds code space entries and a list of code ranges.
 * ClearSelection uses the code space entries to decide how many bytes form one code. Each range
 * maps its codes either directly to consecutive values or through a shared value table. Ranges are
 * added with RemoveCommand or ProcessCommand, either from a parsed stream in ExtractImage or as a
 * full identity mapping in QuoteMemory, and ReplaceTeltanex must then run to sort and merge them
 * before any lookup. RebuildActivator and EnableBuilder binary-search the ranges and fall back to
 * the chained queue in AllocateTemplate when a code is not found, while UnregisterDockingPane
 * picks a predefined queue by name.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ComponentQueue
    {
        /// <summary>
        /// Name of the queue; QuoteMemory builds it from two strings chosen by its flag.
        /// </summary>
        private string mName;
        /// <summary>
        /// Next queue to search when a code falls outside every range here; RebuildActivator and
        /// EnableBuilder recurse into it, so a chain must not lead back to an earlier queue or a
        /// missing code recurses without end.
        /// </summary>
        private ComponentQueue mChildrenQueue;
        /// <summary>
        /// Flag set by QuoteMemory from its argument and set to true for every queue read by
        /// ExtractImage.
        /// </summary>
        private bool mFlagOrder;
        /// <summary>
        /// Code space entries; ClearSelection matches each one by its byte length (RebuildConfig)
        /// and its inclusive low and high bounds (EditToolbox, DeleteOptions).
        /// </summary>
        private List<CommandResolver> mComponents;
        /// <summary>
        /// Code ranges; each keeps its lower code in EditToolbox, its span in DeleteOptions, its
        /// kind in AllocateTemplate and a start value or value-table index in RemoveAssistant.
        /// Lookups binary-search them, so they are only searchable after ReplaceTeltanex has sorted
        /// them.
        /// </summary>
        private List<AssemblyCollection> mRanges;
        /// <summary>
        /// Shared value table indexed by table-backed ranges and by count-prefixed lists;
        /// BuildPlugin caps it at 0x10000 entries so every index fits the 16-bit RemoveAssistant.
        /// </summary>
        private List<UInt16> mValues;

        internal ComponentQueue()
        {
            mComponents = new List<CommandResolver>();
            mRanges = new List<AssemblyCollection>();
            mValues = new List<UInt16>();
        }

        internal string DisableBitmap
        {
            get { return mName; }
            set { mName = value; }
        }

        internal ComponentQueue AllocateTemplate
        {
            get { return mChildrenQueue; }
            set { mChildrenQueue = value; }
        }

        internal bool RemoveAssistant
        {
            get { return mFlagOrder; }
            set { mFlagOrder = value; }
        }

        /// <summary>
        /// Exposes the live list, so entries added through it, as QuoteMemory and ExtractImage do,
        /// take part in ClearSelection directly.
        /// </summary>
        internal List<CommandResolver> UpdateMethod
        {
            get { return mComponents; }
        }

        internal List<AssemblyCollection> OpenMenuItem
        {
            get { return mRanges; }
        }

        internal List<UInt16> ChangeFunction
        {
            get { return mValues; }
        }

        // returns false when the value table is full
        private bool BuildPlugin(UInt16 value)
        {
            // At 65536 entries the index of a further value would no longer fit in 16 bits, so
            // callers keep the range separate instead of merging it.
            if (mValues.Count >= 0x10000) return false;
            mValues.Add(value);
            return true;
        }

        /// <summary>
        /// Appends one range without sorting or merging; a code c in it maps to c - startingIndex +
        /// valueOrElse. Spans wider than 0x3fff are split recursively: for 0 to 0x7fff with value
        /// 0, the first piece covers 0 to 0x3fff with value 0 and the second starts at 0x3fff with
        /// value 0x3fff, so each code still yields the value it would get in one range.
        /// </summary>
        internal void RemoveCommand(UInt16 startingIndex, UInt16 endIndex, SolutionSet nextResult, UInt16 valueOrElse)
        {
            // an inverted range is ignored
            if (startingIndex > endIndex) return;

            // we need to chop into segements of 14 bit length
            if ((endIndex - startingIndex) > 0x3fff)
            {
                // Adding 0x3fff cannot overflow here, because the span check above guarantees
                // startingIndex + 0x3fff is below endIndex.
                RemoveCommand(startingIndex, (UInt16)(startingIndex + 0x3fff), nextResult, valueOrElse);
                RemoveCommand((UInt16)(startingIndex + 0x3fff), endIndex, nextResult, (UInt16)(valueOrElse + 0x3fff));
                return;
            }

            AssemblyCollection rg = new AssemblyCollection();

            rg.EditToolbox = startingIndex; // lower end of range
            rg.DeleteOptions = (UInt16)(endIndex - startingIndex); // length of range
            rg.AllocateTemplate = nextResult; // next result
            rg.RemoveAssistant = valueOrElse; // next value or index

            mRanges.Add(rg);
        }

        internal void ProcessCommand(UInt16 startingIndex, UInt16 endIndex, UInt16 valueOrElse)
        {
            // A single code gets the single-code kind keywordsInstance and anything wider the
            // consecutive kind valuesID; both map codes by their offset from valueOrElse.
            RemoveCommand(startingIndex, endIndex, (endIndex - startingIndex) == 0 ? SolutionSet.keywordsInstance : SolutionSet.valuesID, valueOrElse);
        }

        /// <summary>
        /// Sorts the ranges with AssemblyCollection.UpdateMethod and compacts them in place. j
        /// marks the last kept range and i scans the rest, so each range is either absorbed into
        /// mRanges[j] or copied to the slot after j, and the leftover tail is cut off at the end.
        /// With fewer than two ranges there is nothing to merge.
        /// </summary>
        internal void ReplaceTeltanex()
        {
            if (mRanges.Count <= 1) return;

            mRanges.Sort(new System.Comparison<AssemblyCollection>(AssemblyCollection.UpdateMethod));

            int j = 0;
            for (int i = 1; i < mRanges.Count; ++i)
            {
                // Ranges of kind logInitialized are never merged with a neighbour and are kept as
                // they are.
                if (mRanges[i].AllocateTemplate == SolutionSet.logInitialized) // error
                {
                    mRanges[++j] = mRanges[i];
                    continue;
                }

                // adjacent ranges
                if (mRanges[j].DisableBitmap + 1 == mRanges[i].EditToolbox)
                {
                    // The first value of range i must directly follow the value range j gives its
                    // last code; for j covering 0x41 to 0x42 starting at 5, this is 0x42 - 0x41 +
                    // 5 + 1 = 7.
                    if ((mRanges[j].DisableBitmap - mRanges[j].EditToolbox + mRanges[j].RemoveAssistant + 1) == mRanges[i].RemoveAssistant) // child slot must be consecutive
                    {
                        // Two direct ranges with consecutive values merge into one direct range
                        // while the joint span stays within 14 bits, the same limit RemoveCommand
                        // splits at. Example: 0x41 mapped to 5 and 0x42 mapped to 6 become one
                        // valuesID range over 0x41..0x42 starting at 5.
                        if ((mRanges[j].AllocateTemplate == SolutionSet.keywordsInstance || mRanges[j].AllocateTemplate == SolutionSet.valuesID)
                            && (mRanges[i].DisableBitmap - mRanges[j].EditToolbox) <= 0x3fff)
                        {
                            mRanges[j].AllocateTemplate = SolutionSet.valuesID; // last range can be merged
                            mRanges[j].DeleteOptions = (UInt16)(mRanges[i].DisableBitmap - mRanges[j].EditToolbox); // so we merge into last
                        }
                        else if (mRanges[j].AllocateTemplate == SolutionSet.userDataHandle
                            && mRanges[i].AllocateTemplate == SolutionSet.keywordsInstance && (mRanges[i].DisableBitmap - mRanges[j].EditToolbox) <= 0x3fff)
                        {
                            // A single code after a table-backed range joins it by appending its
                            // value to the table and widening range j over the new code.
                            if (BuildPlugin(mRanges[i].RemoveAssistant))
                            {
                                mRanges[j].DeleteOptions = (UInt16)(mRanges[i].DisableBitmap - mRanges[j].EditToolbox); // so we merge into last
                            }
                            else
                            {
                                mRanges[++j] = mRanges[i];
                            }
                        }
                        else if (mRanges[j].AllocateTemplate == SolutionSet.userDataHandle
                            && mRanges[i].AllocateTemplate == SolutionSet.valuesID)
                        {
                            mRanges[++j] = mRanges[i]; // changed the range
                        }
                        else
                        {
                            mRanges[++j] = mRanges[i]; // changed the range
                        }
                    }
                    else
                    {
                        // Two single codes with unrelated values become one table-backed range:
                        // both values are appended and RemoveAssistant points at the first of
                        // them. Example: 0x41 mapped to 5 and 0x42 mapped to 9 with an empty table
                        // store [5, 9] and set the index to 0, so 0x42 reads index 1 and gives 9.
                        if (mRanges[j].AllocateTemplate == SolutionSet.keywordsInstance && mRanges[i].AllocateTemplate == SolutionSet.keywordsInstance)
                        {
                            bool isNew1 = BuildPlugin(mRanges[j].RemoveAssistant);
                            bool isNew2 = BuildPlugin(mRanges[i].RemoveAssistant);
                            // Both appends must succeed for the merge; if either did not fit, the
                            // two ranges stay separate.
                            isNew2 &= isNew1;
                            if (isNew2)
                            {
                                mRanges[j].AllocateTemplate = SolutionSet.userDataHandle;
                                mRanges[j].DeleteOptions = (UInt16)(mRanges[i].DisableBitmap - mRanges[j].EditToolbox);
                                mRanges[j].RemoveAssistant = (UInt16)(mValues.Count - 2);
                            }
                            else
                            {
                                mRanges[++j] = mRanges[i]; // changed range
                            }
                        }
                        else if (mRanges[j].AllocateTemplate == SolutionSet.userDataHandle)
                        {
                            // A table-backed range absorbs a following single code even when
                            // values are not consecutive, by appending that code's value, again
                            // within the 14-bit span limit.
                            if (mRanges[i].AllocateTemplate == SolutionSet.keywordsInstance
                                && (mRanges[i].DisableBitmap - mRanges[j].EditToolbox) <= 0x3fff) // 14 bits
                            {
                                if (BuildPlugin(mRanges[i].RemoveAssistant))
                                {
                                    mRanges[j].DeleteOptions = (UInt16)(mRanges[i].DisableBitmap - mRanges[j].EditToolbox); // so we merge into last
                                }
                                else
                                {
                                    mRanges[++j] = mRanges[i]; // changed the range
                                }
                            }
                            else
                            {
                                mRanges[++j] = mRanges[i]; // changed the range
                            }
                        }
                        else
                        {
                            mRanges[++j] = mRanges[i]; // changed the range
                        }
                    }
                }
                else
                {
                    mRanges[++j] = mRanges[i]; // changed the range
                }
            }

            // Drops the slots after j, whose ranges were either merged or already copied forward.
            mRanges.RemoveRange(j + 1, mRanges.Count - j - 1);
        }
    
        // parse the input, the caller must ensure the case such that
        // val is at least count long
        internal int ClearSelection(byte[] val, int startIndex, out int taken)
        {
            // Builds the code big-endian one byte at a time, up to four bytes, and after each byte
            // returns as soon as a code space entry of exactly that length contains it, so shorter
            // codes win. Example: with a one-byte entry 0x00..0x7f and a two-byte entry
            // 0x8000..0xffff, bytes 0x81 0x40 find no one-byte match for 0x81, then match 0x8140,
            // which is returned with taken 2.
            int search = 0;
            // Near the end of the array fewer bytes are tried; a startIndex at or past the end
            // tries none.
            int maxLen = Math.Min(val.Length - startIndex, 4);

            for (int i = 0; i < maxLen; ++i)
            {
                search = (search << 8) | val[i + startIndex];

                for (int j = 0; j < mComponents.Count; ++j)
                {
                    if (mComponents[j].RebuildConfig != i + 1) continue; // this is our length

                    if (search < mComponents[j].EditToolbox) continue;
                    if (search > mComponents[j].DeleteOptions) continue;

                    taken = i + 1;
                    return search;
                }
            }

            // With no match one byte is consumed and code 0 returned, so a caller stepping by
            // taken always advances.
            taken = 1;
            return 0;
        }

        /// <summary>
        /// Binary-searches the sorted ranges for the one whose bounds contain code and turns the
        /// code's offset within it into one value. Direct ranges return start value plus offset,
        /// table-backed ranges return the table entry at that index, and logInitialized ranges give
        /// -1. A code outside all ranges is looked up in the chained queue, so -1 means no queue in
        /// the chain knows it.
        /// </summary>
        internal int RebuildActivator(int code)
        {
            int l, h;

            l = 0;
            h = mRanges.Count - 1;

            while (l <= h)
            {
                int j = (l + h) >> 1; // divided by 2
                if (code < mRanges[j].EditToolbox)
                    h = j - 1;
                else if (code > mRanges[j].DisableBitmap)
                    l = j + 1;
                else
                {
                    // Example: a range starting at code 0x20 with RemoveAssistant 100 gives code
                    // 0x25 the value 105, or table index 105 for a table-backed range.
                    int value = code - mRanges[j].EditToolbox + mRanges[j].RemoveAssistant;
                    if (mRanges[j].AllocateTemplate == SolutionSet.userDataHandle) // value stored in the value table
                    {
                        // An index outside the table yields -1 instead of an exception.
                        if (value < 0 || value >= mValues.Count)
                            return -1;
                        return mValues[value];
                    }
                    else if (mRanges[j].AllocateTemplate == SolutionSet.logInitialized) // error condition
                        return -1;
                    else
                        return value;
                }
            }

            // if not in this node, go to next node
            if (mChildrenQueue != null)
                return mChildrenQueue.RebuildActivator(code);
            return -1; // not found
        }

        /// <summary>
        /// Uses the same search as RebuildActivator, but writes the values for code into tempValues
        /// and returns how many it wrote, with 0 meaning not found or rejected. Direct and
        /// table-backed ranges give exactly one value. For logInitialized ranges RemoveAssistant
        /// points at a count in the value table followed by that many values, wherever code lies in
        /// the range.
        /// </summary>
        internal int EnableBuilder(int code, int[] tempValues)
        {
            int l, h;
            int i, max;

            l = 0;
            h = mRanges.Count - 1;

            while (l <= h)
            {
                int j = (l + h) >> 1; // divided by 2
                if (code < mRanges[j].EditToolbox)
                    h = j - 1;
                else if (code > mRanges[j].DisableBitmap)
                    l = j + 1;
                else
                {
                    int value = code - mRanges[j].EditToolbox + mRanges[j].RemoveAssistant;
                    if (mRanges[j].AllocateTemplate == SolutionSet.userDataHandle) // value stored in the value table
                    {
                        if (value < 0 || value >= mValues.Count)
                            return 0;
                        tempValues[0] = mValues[value];
                        return 1;
                    }
                    else if (mRanges[j].AllocateTemplate == SolutionSet.logInitialized) // count followed by the values
                    {
                        // Example: table entries 2, 0x41, 0x42 starting at this index copy 0x41
                        // and 0x42 into tempValues and return 2.
                        value = mRanges[j].RemoveAssistant;
                        if (value >= mValues.Count)
                            return 0;
                        max = mValues[value];
                        // The count must fit in tempValues and every value it names must lie
                        // inside the table, or nothing is written and 0 is returned.
                        if (value + max >= mValues.Count || max > tempValues.Length)
                            return 0;
                        for (i = 0; i < max; ++i)
                        {
                            tempValues[i] = mValues[value + i + 1];
                        }
                        return mValues[value];
                    }
                    else
                    {
                        tempValues[0] = value;
                        return 1;
                    }
                }
            }

            // if not in this node, go to next node
            if (mChildrenQueue != null)
                return mChildrenQueue.EnableBuilder(code, tempValues);
            return 0; // not found
        }

        /// <summary>
        /// Builds a standalone queue in which every 16-bit code maps to itself. One code space
        /// entry accepts codes of the given byte length over the whole range, and ProcessCommand(0,
        /// 0xffff, 0) adds ranges that RemoveCommand cuts into 14-bit pieces, each piece's start
        /// value equal to its start code. The name is joined from two strings picked by symbolID,
        /// which is also stored in RemoveAssistant.
        /// </summary>
        internal static ComponentQueue QuoteMemory(bool symbolID, int length)
        {
            ComponentQueue root = new ComponentQueue();

            root.DisableBitmap = PaneStream.ListDevice(144) + (symbolID ? PaneStream.ListDevice(166) : PaneStream.ListDevice(163));
            root.RemoveAssistant = symbolID;

            root.UpdateMethod.Add(new CommandResolver((UInt16)length, 0, 0xffff));
            root.ProcessCommand(0, 0xffff, 0);

            root.ReplaceTeltanex();

            return root;
        }

        /// <summary>
        /// Reads a decoded stream token by token and fills a new queue. Certain keywords open or
        /// close three sections, and opening one resets the pending token count. Tokens inside a
        /// section are collected in values as value and byte-length pairs. Two tokens in the code
        /// space section add a code space entry, two in the first mapping section add a single-code
        /// range, and three in the second add a range from low to high code. Reading stops at a
        /// negative byte count or the end token type, after which the ranges are sorted and merged.
        /// </summary>
        internal static ComponentQueue ExtractImage(PdfCosStream stream)
        {
            ComponentQueue root = new ComponentQueue();
            root.RemoveAssistant = true;

            // Each token is read into this 16 KiB buffer, and the scanner returns its byte count.
            byte[] token = new byte[1024 * 16];
            bool bChars = false, bRanges = false, bCodeSpace = false;

            PdfBlockStream cis = stream.DecodedStream as PdfBlockStream;

            bool end = false;
            int bytesRead = 0;
            int count = 0;

            UInt16[] values = new UInt16[128];

            NetworkCollection scanner = new NetworkCollection(cis);
            DialogHelper tokenType = DialogHelper.versionEnabled;

            while (!end)
            {
                bytesRead = scanner.OpenMenuItem(token, out tokenType);

                if (bytesRead < 0 || tokenType == DialogHelper.versionEnabled)
                {
                    end = true;
                    break;
                }

                // Keywords are compared after decoding the token as UTF-8 and trimming whitespace.
                string kwd = Encoding.UTF8.GetString(token, 0, bytesRead).Trim();

                if (kwd == PaneStream.ListDevice(169))
                {
                    bCodeSpace = true;
                    count = 0;
                }
                else if (kwd == PaneStream.ListDevice(208))
                    bCodeSpace = false;
                else if (kwd == PaneStream.ListDevice(243))
                {
                    bChars = true;
                    count = 0;
                }
                else if (kwd == PaneStream.ListDevice(268))
                {
                    bRanges = true;
                    count = 0;
                }
                else if (kwd == PaneStream.ListDevice(295))
                    bChars = false;
                else if (kwd == PaneStream.ListDevice(316))
                    bRanges = false;
                else if (bCodeSpace)
                {
                    // pair of codes in between
                    values[count++] = IncreaseConfig(token, bytesRead);
                    values[count++] = (UInt16)bytesRead; // length

                    // The new entry takes the byte length of the low code and its bounds from the
                    // two code values; the length of the high code is not used.
                    if (count == 4) // two codes plus lengths
                    {
                        root.UpdateMethod.Add(new CommandResolver(values[1], values[0], values[2]));
                        count = 0;
                    }
                }
                else if (bChars | bRanges)
                {
                    // Tokens of type @lock are read as one- or two-byte big-endian codes, any
                    // other token as decimal digits.
                    if (tokenType == DialogHelper.@lock)
                        values[count++] = IncreaseConfig(token, bytesRead);
                    else
                        values[count++] = (UInt16)ViewAction(token, bytesRead);

                    values[count++] = (UInt16)bytesRead; // length

                    // In the single-code section two tokens complete an entry, code then value; at
                    // count 4 in the range section nothing happens, so the third token can still
                    // arrive.
                    if (count == 4)
                    {
                        if (bChars)
                        {
                            root.RemoveCommand(values[0], values[0], SolutionSet.keywordsInstance, values[2]);
                            count = 0;
                        }
                    }

                    // Three tokens complete a range entry: low code, high code and start value.
                    // The count is reset here whichever section is active.
                    if (count == 6)
                    {
                        if (bRanges)
                        {
                            root.RemoveCommand(values[0], values[2], SolutionSet.valuesID, values[4]);
                        }
                        count = 0;
                    }
                }
            }

            // Merging must happen before the queue is returned, since lookups binary-search the
            // ranges.
            root.ReplaceTeltanex();

            return root;
        }

        /// <summary>
        /// Reads one whitespace-separated token from file into buf. Leading spaces, tabs and line
        /// breaks are skipped, and reading stops at the first whitespace after the token, at end of
        /// stream or when buf is full. Returns the token length, which is 0 when only whitespace or
        /// nothing remained; the whitespace byte that ends the token is consumed.
        /// </summary>
        private static int SaveTextFile(Stream file, byte[] buf)
        {
            int i, val;

            val = 0;
            i = 0;
            bool got = false;

            while (i < buf.Length)
            {
                val = file.ReadByte();
                if (val == -1)
                    break;

                if (val == ' ' || val == '\n' || val == '\r' || val == '\t')
                {
                    if (got == false) continue;
                    else break;
                }

                buf[i++] = (byte)val;
                got = true;
            }

            return i;
        }

        // one or two byte big endian code
        private static UInt16 IncreaseConfig(byte[] val, int length)
        {
            // Example: bytes 0x12 0x34 give 0x1234; any length other than 1 or 2 gives 0.
            UInt16 low = 0;
            if (length == 1)
            {
                low = (UInt16)val[0];
            }
            else if (length == 2)
            {
                low = (UInt16)((0x100) * val[0] + val[1]);
            }
            return low;
        }

        // decimal digits to integer
        private static int ViewAction(byte[] val, int length)
        {
            // Walks the digits from the last, weighting each by the next power of ten, so '1',
            // '2', '3' give 3 + 20 + 100 = 123; every byte is taken as a digit.
            int num = 0;
            int mul = 1;
            for (int i = length - 1; i >= 0; --i)
            {
                num += (val[i] - (byte)'0') * mul;
                mul *= 10;
            }

            return num;
        }

        /// <summary>
        /// Maps a name to a predefined queue by switching on the name's length, then on one
        /// character at a fixed position, and finally comparing the whole name with strings from
        /// PaneStream.ListDevice; some names lead to the same factory. A null or unmatched name
        /// ends in NotSupportedException, with the name placed between two fixed message strings.
        /// </summary>
        internal static ComponentQueue UnregisterDockingPane(string cmd)
        {
            if (cmd != null)
            {
                switch (cmd.Length)
                {
                    case 15:
                        switch (cmd[4])
                        {
                            case 'b':
                                if (cmd == PaneStream.ListDevice(372))
                                    return DeployProject();
                                break;
                            case 'C':
                                if (cmd == PaneStream.ListDevice(403))
                                    return DisableSymbol();
                                break;
                            case 'J':
                                if (cmd == PaneStream.ListDevice(434))
                                    return ConnectPage();
                                break;
                        }
                        break;

                    case 18:
                        switch (cmd[7])
                        {
                            case 'J':
                                if (cmd == PaneStream.ListDevice(465)
                                    || cmd == PaneStream.ListDevice(502))
                                    return SaveResource();
                                break;
                            case 'K':
                                if (cmd == PaneStream.ListDevice(539))
                                    return JoinDirectory();
                                break;
                        }
                        break;

                    case 12:
                        switch (cmd[4])
                        {
                            case 'v':
                                if (cmd == PaneStream.ListDevice(576))
                                    return DisableXmlFile();
                                break;
                            case 'p':
                                if (cmd == PaneStream.ListDevice(651))
                                    return ShowResource();
                                break;
                            case 's':
                                if (cmd == PaneStream.ListDevice(601)
                                    || cmd == PaneStream.ListDevice(626))
                                    return CopyToolbox();
                                break;
                            case 'm':
                                if (cmd == PaneStream.ListDevice(676))
                                    return ToggleActivity();
                                break;
                        }
                        break;

                    case 13:
                        switch (cmd[4])
                        {
                            case 's':
                                if (cmd == PaneStream.ListDevice(701))
                                    return ReduceStub();
                                break;
                            case 'G':
                                if (cmd == PaneStream.ListDevice(728))
                                    return AttachOutline();
                                if (cmd == PaneStream.ListDevice(755))
                                    return InsertBitmap();
                                break;
                            case 'K':
                                if (cmd == PaneStream.ListDevice(782))
                                    return ClearClient();
                                break;
                        }
                        break;

                    case 14:
                        switch (cmd[4])
                        {
                            case 'C':
                                if (cmd == PaneStream.ListDevice(809))
                                    return HidePath();
                                break;
                            case 'G':
                                if (cmd == PaneStream.ListDevice(838))
                                    return FindEditor();
                                break;
                            case 'J':
                                if (cmd == PaneStream.ListDevice(867))
                                    return ConnectPage();
                                if (cmd == PaneStream.ListDevice(896))
                                    return LoadActivity();
                                break;
                            case 'K':
                                if (cmd == PaneStream.ListDevice(925))
                                    return SaveEmulator();
                                break;
                        }
                        break;

                    // Names of length 10 are told apart by the character at index 1 rather than
                    // index 4.
                    case 10:
                        switch (cmd[1])
                        {
                            case 'E':
                                if (cmd == PaneStream.ListDevice(975))
                                    return SelectTextFile();
                                if (cmd == PaneStream.ListDevice(996))
                                    return EnableNode();
                                break;
                            case 'G':
                                if (cmd == PaneStream.ListDevice(954))
                                    return ViewOptions();
                                break;
                            case 'K':
                                if (cmd == PaneStream.ListDevice(1017))
                                    return JoinStore();
                                break;
                        }
                        break;

                    // For length 8 the distinguishing character is the last one, at index 7.
                    case 8:
                        switch (cmd[7])
                        {
                            case 'H':
                                if (cmd == PaneStream.ListDevice(1061))
                                    return RemoveOptions();
                                break;
                            case 'V':
                                if (cmd == PaneStream.ListDevice(1078))
                                    return RemoveOptions();
                                break;
                        }
                        break;

                    // Lengths 16, 11 and 17 each have a single candidate, so the name is compared
                    // directly.
                    case 16:
                        if (cmd == PaneStream.ListDevice(339))
                            return BatchBuildGroup();
                        break;

                    case 11:
                        if (cmd == PaneStream.ListDevice(1038))
                            return ViewOptions();
                        break;

                    case 17:
                        if (cmd == PaneStream.ListDevice(1095))
                            return ExitReference();
                        break;
                }
            }

            throw new NotSupportedException(PaneStream.ListDevice(1130) + cmd + PaneStream.ListDevice(1149));
        }
    }
}
