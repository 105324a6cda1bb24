/*
 * Maps byte sequences to numeric values in two stages. First, a list of code ranges decides how
 * many leading bytes (one to four) make up a code. Then a sorted list of mapping entries turns
 * each code into one value or a list of values. PrintTeltanex builds an identity mapping over all
 * 16-bit codes, ToggleAction fills the lists from marker and operand tokens read out of a stream,
 * and EditPackage picks one of many predefined builders by name. DeleteTemplate and ShowTreeNode
 * add raw entries, and RemoveNode must then sort and merge them, because CleanReference and
 * DetachPlugin binary-search that list and fall through to a chained fallback loader on a miss.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SeldaZo
{
    internal partial class OptionsLoader
    {
        /// <summary>
        /// Name string of the loader; PrintTeltanex builds it from two fixed strings.
        /// </summary>
        private string cancelList;
        /// <summary>
        /// Fallback loader that CleanReference and DetachPlugin consult when a code lies outside
        /// every local entry; each miss recurses one level down this chain.
        /// </summary>
        private OptionsLoader wrapperID;
        private bool addressList;
        /// <summary>
        /// Code ranges that UncheckSelection uses to decide how many bytes form one code.
        /// </summary>
        private List<ViewDictionary> activeLog;
        /// <summary>
        /// Mapping entries; they must be sorted and merged by RemoveNode before any binary-search
        /// lookup.
        /// </summary>
        private List<BookmarkToken> firstFont;
        /// <summary>
        /// Shared value table: table entries index single values here, and multi-value entries
        /// point at a count followed by that many values.
        /// </summary>
        private List<UInt16> lastLock;

        internal OptionsLoader() 
        {
            this.activeLog = new List<ViewDictionary>();
            this.firstFont = new List<BookmarkToken>();
            this.lastLock = new List<UInt16>();
        }

        internal string SaveQueue
        {
            get { return this.cancelList; }
            set { this.cancelList = value; }
        }

        internal OptionsLoader FreeBitmap
        {
            get { return wrapperID; }
            set { wrapperID = value; }
        }

        internal bool ViewSolution
        {
            get { return addressList; }
            set { addressList = value; }
        }

        internal List<ViewDictionary> UpdateCondition
        {
            get { return this.activeLog; }
        }

        internal List<BookmarkToken> RemoveActivator
        {
            get { return this.firstFont; }
        }

        internal List<UInt16> UncheckMethod
        {
            get { return this.lastLock; }
        }

        private Boolean PublishOutline(UInt16 cancelList)
        {
            // The cap of 65536 keeps every table position representable as a UInt16, since entries
            // store table offsets in a UInt16 field; when full the value is not added and the
            // caller keeps the entry unmerged.
            if (this.lastLock.Count >= 65536) return false;
            this.lastLock.Add(cancelList);
            return true;
        }

        /// <summary>
        /// Adds one raw mapping entry from a first code, a last code, a kind and the value of the
        /// first code, splitting wide spans so no entry spans more than 16383.
        /// </summary>
        internal void DeleteTemplate(UInt16 cancelList, UInt16 wrapperID, AddinConverter addressList, UInt16 activeLog)
        {
            // A reversed range adds nothing.
            if ((cancelList > wrapperID)) return;
            // Example: DeleteTemplate(0, 40000, k, v) adds 0..16383 with v, then recurses on
            // 16383..40000 with v+16383, which splits again into 16383..32766 with v+16383 and
            // 32766..40000 with v+32766.
            if (wrapperID - cancelList > 16383)
            {
                this.DeleteTemplate(cancelList, (UInt16)(cancelList + 16383), addressList, activeLog);
                this.DeleteTemplate((UInt16)(cancelList + 16383), wrapperID, addressList, (UInt16)(activeLog + 16383));
                return;
            }
            // ConnectPath is the first code, ResolveBitmap the span (last minus first, so 0 for
            // one code), FreeBitmap the kind and ViewSolution the value of the first code.
            BookmarkToken vmapping = new BookmarkToken();
            vmapping.ConnectPath = cancelList;
            vmapping.ResolveBitmap = (UInt16)(wrapperID - cancelList);
            vmapping.FreeBitmap = addressList;
            vmapping.ViewSolution = activeLog;
            this.firstFont.Add(vmapping);
        }

        internal void ShowTreeNode(UInt16 cancelList, UInt16 wrapperID, UInt16 addressList)
        {
            // A zero span gives the single-code kind and anything wider the range kind; e.g. (5,
            // 5, 9) adds a single code mapped to 9, and (0x20, 0x7E, 1) adds a range mapping 0x20
            // to 1, 0x21 to 2 and so on.
            this.DeleteTemplate(cancelList, wrapperID, wrapperID - cancelList == 0 ? AddinConverter.cancelList : AddinConverter.wrapperID, addressList);
        }

        /// <summary>
        /// Sorts the entries, then compacts them in place so that neighbouring entries with
        /// contiguous codes share one entry where the merge rules and the 16383 span limit allow.
        /// </summary>
        internal void RemoveNode()
        {
            // With zero or one entry there is nothing to merge.
            if (this.firstFont.Count <= 1) return;

            // Sorting puts code-neighbours next to each other for merging and gives the order that
            // the binary searches in CleanReference and DetachPlugin rely on.
            this.firstFont.Sort(BookmarkToken.UpdateCondition);

            // adapterlist is the write slot of the last kept entry, while i reads ahead; kept
            // entries are copied down over merged ones and the tail is trimmed at the end.
            int adapterlist = 0;

            int i = 1;

            for (; i < this.firstFont.Count; i++)
            {
                // Multi-value entries are never merged; they are copied to the next slot
                // unchanged.
                if (firstFont[i].FreeBitmap == AddinConverter.activeLog)
                {
                    firstFont[++adapterlist] = firstFont[i];
                    continue;
                }
                // Two entries are contiguous when the current one starts at the code right after
                // the kept one's last code (SaveQueue, the upper bound the lookups use).
                if (1 + firstFont[adapterlist].SaveQueue == firstFont[i].ConnectPath)
                {
                    // Values continue when the kept entry's first value plus its span plus one
                    // equals the current value; e.g. single 0x41 to 3 and single 0x42 to 4 give 0
                    // + 3 + 1 = 4.
                    if (firstFont[adapterlist].SaveQueue - firstFont[adapterlist].ConnectPath + firstFont[adapterlist].ViewSolution + 1 == firstFont[i].ViewSolution)
                    {
                        // A single or range entry followed by a continuing value becomes one range
                        // entry, provided the combined span stays within 16383, the same limit
                        // DeleteTemplate uses.
                        if ((firstFont[adapterlist].FreeBitmap == AddinConverter.cancelList
                            || firstFont[adapterlist].FreeBitmap == AddinConverter.wrapperID)
                            && firstFont[i].SaveQueue - firstFont[adapterlist].ConnectPath <= 16383)
                        {
                            firstFont[adapterlist].FreeBitmap = AddinConverter.wrapperID;
                            firstFont[adapterlist].ResolveBitmap = (UInt16)(firstFont[i].SaveQueue - firstFont[adapterlist].ConnectPath);
                            continue;
                        }
                        // A table entry followed by a single code with a continuing value takes
                        // that value into the table and widens; if the table is full the code
                        // stays a separate entry.
                        if (firstFont[adapterlist].FreeBitmap == AddinConverter.addressList
                            && firstFont[i].FreeBitmap == AddinConverter.cancelList
                            && firstFont[i].SaveQueue - firstFont[adapterlist].ConnectPath <= 16383)
                        {
                            if (this.PublishOutline(firstFont[i].ViewSolution))
                            {
                                firstFont[adapterlist].ResolveBitmap = (UInt16)(firstFont[i].SaveQueue - firstFont[adapterlist].ConnectPath);
                                continue;
                            }
                            firstFont[++adapterlist] = firstFont[i];
                            continue;
                        }
                    }
                    else
                    {
                        // Two single codes with unrelated values are turned into a table entry
                        // holding both values.
                        if (firstFont[adapterlist].FreeBitmap == AddinConverter.cancelList
                            && firstFont[i].FreeBitmap == AddinConverter.cancelList)
                        {
                            // The second push runs only if the first succeeded; if either fails,
                            // both entries are kept apart.
                            if (!(this.PublishOutline(firstFont[adapterlist].ViewSolution)
                                && this.PublishOutline(firstFont[i].ViewSolution)))
                            {
                                firstFont[++adapterlist] = firstFont[i];
                                continue;
                            }
                            firstFont[adapterlist].FreeBitmap = AddinConverter.addressList;
                            firstFont[adapterlist].ResolveBitmap = (UInt16)(firstFont[i].SaveQueue - firstFont[adapterlist].ConnectPath);
                            // Count - 2 is the position of the first of the two values just
                            // pushed; e.g. a table of 10 values puts them at 10 and 11, so
                            // ViewSolution becomes 10 and lookups read lastLock[code - start +
                            // 10].
                            firstFont[adapterlist].ViewSolution = (UInt16)(this.lastLock.Count - 2);
                            continue;
                        }
                        if (firstFont[adapterlist].FreeBitmap == AddinConverter.addressList
                            && firstFont[i].FreeBitmap == AddinConverter.cancelList
                            && firstFont[i].SaveQueue - firstFont[adapterlist].ConnectPath <= 16383)
                        {
                            if (this.PublishOutline(firstFont[i].ViewSolution))
                            {
                                firstFont[++adapterlist] = firstFont[i];
                                continue;
                            }
                            firstFont[adapterlist].ResolveBitmap = (UInt16)(firstFont[i].SaveQueue - firstFont[adapterlist].ConnectPath);
                            continue;
                        }
                    }
                }
                // Any entry not merged above is copied to the next write slot.
                firstFont[++adapterlist] = firstFont[i];
            }
            // Drops the slots past the last kept entry; e.g. five entries merged into two leave
            // adapterlist at 1 and remove three.
            this.firstFont.RemoveRange(adapterlist + 1, this.firstFont.Count - adapterlist - 1);
        }

        /// <summary>
        /// Reads one code starting at wrapperID and returns its value, with the number of bytes
        /// consumed in addressList.
        /// </summary>
        internal Int32 UncheckSelection(byte[] cancelList, Int32 wrapperID, out Int32 addressList)
        {
            Int32 activeLog = 0;
            // At most four bytes, and never past the array end; if wrapperID is at or beyond the
            // end, the loop does not run.
            Int32 length = Math.Min(cancelList.Length - wrapperID, 4);
            for (int i = 0; i < length; i++)
            {
                // Bytes accumulate big-endian; e.g. 0x81 then 0x40 gives 0x81 after one byte and
                // 0x8140 after two.
                activeLog = (activeLog << 8) | cancelList[i + wrapperID];
                for (int j = 0; j < this.activeLog.Count; j++)
                {
                    // A range matches only if its byte count equals the bytes read so far and the
                    // value lies within its bounds, so a shorter matching code wins over a longer
                    // one.
                    if (this.activeLog[j].ViewGroup != i + 1)continue;
                    if (activeLog < this.activeLog[j].ConnectPath)continue;
                    if (activeLog > this.activeLog[j].ResolveBitmap)continue;
                    addressList = i + 1; 
                    return activeLog;
                }
            }
            // With no match the result is value 0 and one byte consumed, so a caller always
            // advances.
            addressList = 1; 
            return 0;
        }

        /// <summary>
        /// Returns the single value mapped to a code by binary search over the sorted entries, or
        /// -1 when the code maps to a list or is unknown.
        /// </summary>
        internal int CleanReference(int cancelList)
        {
            int i = 0, j = firstFont.Count - 1;

            while (i <= j)
            {
                // Midpoint of the current search window.
                int iteration = (i + j) >> 1;
                if (cancelList < firstFont[iteration].ConnectPath)
                {
                    j = iteration - 1;
                    continue;
                }
                if (cancelList > firstFont[iteration].SaveQueue)
                {
                    i = iteration + 1;
                    continue;
                }
                // Offset of the code in the entry plus the stored value: the answer for single and
                // range entries, and the table position for table entries; e.g. range 0x20..0x7E
                // with value 1 maps 0x41 to 0x21 + 1 = 34.
                int index = (cancelList - firstFont[iteration].ConnectPath + firstFont[iteration].ViewSolution);
                if (firstFont[iteration].FreeBitmap == AddinConverter.addressList)
                {
                    return this.lastLock[index];
                }
                if (firstFont[iteration].FreeBitmap == AddinConverter.activeLog)
                {
                    // Multi-value entries have no single answer.
                    return -1;
                }
                return index;
            }
            // A miss defers to the fallback loader when one is chained.
            if (this.wrapperID != null)
            {
                return this.wrapperID.CleanReference(cancelList);
            }
            return -1;
        }

        /// <summary>
        /// Writes every value mapped to a code into wrapperID and returns how many were written;
        /// the array must have room for the longest list a multi-value entry holds.
        /// </summary>
        internal int DetachPlugin(int cancelList, int[] wrapperID)
        {
            int i = 0, j = this.firstFont.Count - 1;

            while (i <= j)
            {
                int vmapping0 = (i + j) >> 1;
                if (cancelList < this.firstFont[vmapping0].ConnectPath)
                {
                    j = vmapping0 - 1;
                    continue;
                }
                if (cancelList > this.firstFont[vmapping0].SaveQueue)
                {
                    i = vmapping0 + 1;
                    continue;
                }
                var codeView0 = this.firstFont[vmapping0];
                int index = (cancelList - codeView0.ConnectPath + codeView0.ViewSolution);
                if (codeView0.FreeBitmap == AddinConverter.addressList)
                {
                    wrapperID[0] = this.lastLock[index];
                    return 1;
                }
                if (codeView0.FreeBitmap == AddinConverter.activeLog)
                {
                    // For multi-value entries ViewSolution points at a count followed by the
                    // values; e.g. lastLock[7] = 2, lastLock[8] = 0x66, lastLock[9] = 0x69 writes
                    // two values and returns 2.
                    Int32 activeLog = codeView0.ViewSolution;
                    Int32 addressList = this.lastLock[activeLog];
                    for (int j0 = 0; j0 < addressList; j0++)
                    {
                        wrapperID[j0] = this.lastLock[j0 + activeLog + 1];
                    }
                    return this.lastLock[activeLog];
                }
                wrapperID[0] = index;
                return 1;
            }
            if (this.wrapperID != null)
            {
                return this.wrapperID.DetachPlugin(cancelList, wrapperID);
            }
            // 0 means the code has no values here or in any fallback.
            return 0;
        }

        /// <summary>
        /// Builds an identity mapping over every 16-bit code, with wrapperID bytes per code.
        /// </summary>
        internal static OptionsLoader PrintTeltanex(Boolean cancelList, Int32 wrapperID)
        {
            OptionsLoader vr = new OptionsLoader();
            // The flag picks which of two fixed suffixes completes the name and is also stored in
            // ViewSolution.
            vr.SaveQueue = SymbolScope.ResolveFile(144)
                + (cancelList ? SymbolScope.ResolveFile(166) : SymbolScope.ResolveFile(163));
            vr.ViewSolution = cancelList;
            // One code range over 0..0xFFFF whose byte count is wrapperID; arguments are byte
            // count, low bound, high bound, in the same order ToggleAction uses.
            vr.UpdateCondition.Add(new ViewDictionary((UInt16)wrapperID, 0, 0xFFFF));
            // DeleteTemplate splits this into 0..16383, 16383..32766, 32766..49149, 49149..65532
            // and 65532..65535, each with its first code as value, so every code maps to itself.
            vr.ShowTreeNode(0, 0xFFFF, 0x00);
            vr.RemoveNode();
            return vr;
        }

        /// <summary>
        /// Reads tokens from the stream, switches between three modes on marker tokens, and adds
        /// code ranges or mapping entries from each mode's operands before merging them.
        /// </summary>
        internal static OptionsLoader ToggleAction(MivaFen.Core.Cos.PdfCosStream cancelList)
        {
            OptionsLoader vr = new OptionsLoader();
            vr.ViewSolution = true;
            // Buffer that each token is read into.
            Byte[] wrapperID = new Byte[16384];
            bool addressList = false, activeLog = false;
            bool firstFont = false;
            MivaFen.Core.PdfBlockStream lastLock = cancelList.DecodedStream as MivaFen.Core.PdfBlockStream;
            bool adapterlist = false;
            int wrapperID0;
            int version2 = 0;
            // Operand slots in pairs: even slots hold a token's value, odd slots its byte length.
            UInt16[] saveQueue = new UInt16[0x80];
            AspectStack saveQueue0 = new AspectStack(lastLock);
            PageQueue transformKind;
            while (!adapterlist)
            {
                wrapperID0 = saveQueue0.RemoveActivator(wrapperID, out transformKind);
                // Reading stops on a negative length or a token of kind nameList.
                if (wrapperID0 < 0 || transformKind == PageQueue.nameList)
                {
                    adapterlist = true; break;
                }
                // The trimmed token text is compared with six marker strings: three open a mode
                // and reset the operand count, three close one.
                String qname = Encoding.UTF8.GetString(wrapperID, 0, wrapperID0).Trim();
                if (qname == SymbolScope.ResolveFile(169))
                {
                    firstFont = true;
                    version2 = 0;
                    continue;
                }
                if (qname == SymbolScope.ResolveFile(208))
                {
                    firstFont = false;
                    continue;
                }
                if (qname == SymbolScope.ResolveFile(243))
                {
                    addressList = true;
                    version2 = 0;
                    continue;
                }
                if (qname == SymbolScope.ResolveFile(268))
                {
                    activeLog = true;
                    version2 = 0;
                    continue;
                }
                if (qname == SymbolScope.ResolveFile(295))
                {
                    addressList = false;
                    continue;
                }
                if (qname == SymbolScope.ResolveFile(316))
                {
                    activeLog = false;
                    continue;
                }
                // Code-range mode is checked first and takes operands in pairs: the range byte
                // count comes from the first token's length; e.g. one-byte tokens 00 and FF give
                // ViewDictionary(1, 0, 0xFF).
                if (firstFont)
                {
                    saveQueue[version2++] = RegisterBitmap(wrapperID, wrapperID0);
                    saveQueue[version2++] = (UInt16)wrapperID0;
                    if (version2 == 4)
                    {
                        vr.UpdateCondition.Add(new ViewDictionary(saveQueue[1], saveQueue[0], saveQueue[2]));
                        version2 = 0;
                    }
                    continue;
                }
                if (addressList | activeLog)
                {
                    // Tokens of kind versionMap are read as raw big-endian bytes; other tokens are
                    // read as decimal text.
                    if (transformKind == PageQueue.versionMap)
                    {
                        saveQueue[version2++] = RegisterBitmap(wrapperID, wrapperID0);
                    }
                    else
                    {
                        saveQueue[version2++] = (UInt16)UnregisterMemory(wrapperID, wrapperID0);
                    }
                    saveQueue[version2++] = (UInt16)wrapperID0;
                    // Single-code mode completes after two operands (code, value); if both modes
                    // are open, this check fires first and restarts the count.
                    if (version2 == 4)
                    {
                        if (addressList)
                        {
                            vr.DeleteTemplate(saveQueue[0], saveQueue[0], AddinConverter.cancelList, saveQueue[2]);
                            version2 = 0;
                            continue;
                        }
                    }
                    // Range mode completes after three operands (low, high, value); the count
                    // resets even when range mode is not open.
                    if (version2 == 6)
                    {
                        if (activeLog)
                        {
                            vr.DeleteTemplate(saveQueue[0], saveQueue[2], AddinConverter.wrapperID, saveQueue[4]);
                        }
                        version2 = 0;
                    }
                }
            }
            // Merging also sorts, which the lookups require.
            vr.RemoveNode();
            return vr;
        }

        /// <summary>
        /// Reads one whitespace-delimited token into wrapperID and returns its length. Leading
        /// space, tab, CR and LF bytes are skipped, and reading stops at the next such byte, at end
        /// of stream or when the buffer is full.
        /// </summary>
        private static Int32 DisconnectReference(Stream cancelList, Byte[] wrapperID)
        {
            Int32 length = 0; Int32 b = 0;
            bool addressList = false;
            while (length < wrapperID.Length)
            {
                b = cancelList.ReadByte();
                if (b == -1) break;
                if (b == 32 || b == 10 || b == 13 || b == 9)
                {
                    if (addressList) break;
                    else continue;
                }
                wrapperID[length++] = (Byte)b; addressList = true;
            }
            return length;
        }

        /// <summary>
        /// Reads a one- or two-byte big-endian value; e.g. 0x12, 0x34 gives 0x1234. Any other
        /// length gives 0.
        /// </summary>
        private static UInt16 RegisterBitmap(Byte[] cancelList, Int32 wrapperID)
        {
            UInt16 adapterlist = 0;
            if (wrapperID == 1)
            {
                adapterlist = cancelList[0];
            }
            else if (wrapperID == 2)
            {
                adapterlist = (UInt16)((0x100) * cancelList[0] + cancelList[1]);
            }
            return adapterlist;
        }

        /// <summary>
        /// Reads the first wrapperID bytes as ASCII decimal digits, least significant last; e.g.
        /// "123" gives 3 + 20 + 100 = 123, with each byte taken as its code minus 48.
        /// </summary>
        private static Int32 UnregisterMemory(Byte[] cancelList, Int32 wrapperID)
        {
            Int32 saveQueue = 0;
            Int32 version = 1;
            for (Int32 i = wrapperID - 1; i >= 0; --i)
            {
                saveQueue += (cancelList[i] - 48) * version;
                version *= 10;
            }
            return saveQueue;
        }

        /// <summary>
        /// Returns the predefined loader built for a name; several names share one builder.
        /// </summary>
        internal static OptionsLoader EditPackage(String cancelList)
        {
            if (cancelList != null)
            {
                // The length and one character only narrow the candidates; the full string
                // comparison decides.
                switch (cancelList.Length)
                {
                    case 15:
                        switch (cancelList[4])
                        {
                            case 'C':
                                if (cancelList == SymbolScope.ResolveFile(403)) 
                                {
                                    return QuoteComponent();
                                }
                                break;
                            case 'J':
                                if (cancelList == SymbolScope.ResolveFile(434))
                                {
                                    return InsertForm();
                                }
                                break;
                            case 'b':
                                if (cancelList == SymbolScope.ResolveFile(372))
                                {
                                    return ConnectPlugin();
                                }
                                break;
                        }
                        break;
                    case 18:
                        switch (cancelList[7])
                        {
                            case 'J':
                                if (cancelList == SymbolScope.ResolveFile(465) || cancelList == SymbolScope.ResolveFile(502))
                                {
                                    return CloneSolution();
                                }
                                break;
                            case 'K':
                                if (cancelList == SymbolScope.ResolveFile(539))
                                {
                                    return ChangeCondition();
                                }
                                break;
                        }
                        break;
                    case 12:
                        switch (cancelList[4])
                        {
                            case 'm':
                                if (cancelList == SymbolScope.ResolveFile(676))
                                {
                                    return EditVector();
                                }
                                break;
                            case 'p':
                                if (cancelList == SymbolScope.ResolveFile(651))
                                {
                                    return DeployDrive();
                                }
                                break;
                            case 's':
                                if (cancelList == SymbolScope.ResolveFile(601) || cancelList == SymbolScope.ResolveFile(626))
                                {
                                    return UnregisterForm();
                                }
                                break;
                            case 'v':
                                if (cancelList == SymbolScope.ResolveFile(576))
                                {
                                    return DisconnectTemplate();
                                }
                                break;
                        }
                        break;
                    case 13:
                        switch (cancelList[4])
                        {
                            case 'G':
                                if (cancelList == SymbolScope.ResolveFile(728))
                                {
                                    return DisposeAddin();
                                }
                                else if (cancelList == SymbolScope.ResolveFile(755))
                                {
                                    return RemoveControl();
                                }
                                break;
                            case 'K':
                                if (cancelList == SymbolScope.ResolveFile(782))
                                {
                                    return JoinClient();
                                }
                                break;
                            case 's':
                                if (cancelList == SymbolScope.ResolveFile(701))
                                {
                                    return SearchFile();
                                }
                                break;
                        }
                        break;
                    case 14:
                        switch (cancelList[4])
                        {
                            case 'C':
                                if (cancelList == SymbolScope.ResolveFile(809))
                                {
                                    return ChangeContext();
                                }
                                break;
                            case 'G':
                                if (cancelList == SymbolScope.ResolveFile(838))
                                {
                                    return EditConfig();
                                }
                                break;
                            case 'J':
                                if (cancelList == SymbolScope.ResolveFile(867))
                                {
                                    return InsertForm();
                                }
                                else if (cancelList == SymbolScope.ResolveFile(896))
                                {
                                    return SelectSelection();
                                }
                                break;
                            case 'K':
                                if (cancelList == SymbolScope.ResolveFile(925))
                                {
                                    return OpenGroup();
                                }
                                break;
                        }
                        break;
                    case 10:
                        switch (cancelList[1])
                        {
                            case 'G':
                                if (cancelList == SymbolScope.ResolveFile(954))
                                {
                                    return ViewStub();
                                }
                                break;
                            case 'K':
                                if (cancelList == SymbolScope.ResolveFile(975))
                                {
                                    return DeployQueue();
                                }
                                break;
                        }
                        break;
                    case 8:
                        switch (cancelList[7])
                        {
                            case 'H':
                                if (cancelList == SymbolScope.ResolveFile(1019))
                                {
                                    return ChangeActivity();
                                }
                                break;
                            case 'V':
                                if (cancelList == SymbolScope.ResolveFile(1036))
                                {
                                    return ChangeActivity();
                                }
                                break;
                        }
                        break;
                    case 16:
                        if (cancelList == SymbolScope.ResolveFile(339))
                        {
                            return ConnectAction();
                        }
                        break;
                    case 11:
                        if (cancelList == SymbolScope.ResolveFile(996))
                        {
                            return ViewStub();
                        }
                        break;
                    case 17:
                        if (cancelList == SymbolScope.ResolveFile(1053))
                        {
                            return DisconnectPartition();
                        }
                        break;
                }
            }
            // Reached for null and for any name that matches no builder.
            throw new NotSupportedException();
        }
    }
}
