/*
 * Holds a character-code map made of three parts: code-space ranges for cutting codes out of a
 * byte string, mapping ranges for turning a code into one or more numbers, and a shared ushort
 * pool that compacted ranges index into. DeployVector builds a map by parsing tokens from a
 * decoded stream, and TestImage builds a map that sends every code to itself; ReplacePartition
 * picks a predefined map by name. The builders shown add ranges through JoinTextFile or
 * UnregisterStub and then call InsertProject, which sorts and merges them. Lookups use JoinAspect
 * to read a code and ToggleCommand or OrderFile to map it, falling back to the dictionary in
 * DisconnectQueue when no range here matches.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ToolbarDictionary
    {
        /// <summary>
        /// Name string exposed as NavigateBitmap; TestImage composes it from two looked-up strings.
        /// </summary>
        private string action;

        /// <summary>
        /// Fallback dictionary: ToggleCommand and OrderFile recurse into it when no range here
        /// holds the code, and null ends the chain.
        /// </summary>
        private ToolbarDictionary dllPath;

        private bool extensionList;

        /// <summary>
        /// Code-space ranges; JoinAspect checks each one against the number of bytes read so far
        /// and the value built from them.
        /// </summary>
        private List<IconList> pathTable;

        /// <summary>
        /// Mapping ranges; once InsertProject has run they are sorted, so ToggleCommand and
        /// OrderFile can binary-search them by start code.
        /// </summary>
        private List<MenuItemProvider> dllPattern;

        /// <summary>
        /// Shared pool of mapped values: table entries (FileList.nextAddress) index single values
        /// here, and FileList.rootOutput entries point at a count followed by that many values.
        /// </summary>
        private List<ushort> eventPublisher;

        /// <summary>
        /// Creates the three lists empty so builders can add to them at once; the name and the
        /// fallback stay null.
        /// </summary>
        internal ToolbarDictionary()
        {
            pathTable = new List<IconList>();
            dllPattern = new List<MenuItemProvider>();
            eventPublisher = new List<ushort>();
        }

        internal string NavigateBitmap
        {
            get { return action; }

            set { action = value; }
        }

        /// <summary>
        /// Setter lets a caller attach the fallback dictionary that unmatched lookups are passed
        /// to.
        /// </summary>
        internal ToolbarDictionary DisconnectQueue
        {
            get { return dllPath; }

            set { dllPath = value; }
        }

        internal bool DisconnectDevice
        {
            get { return extensionList; }

            set { extensionList = value; }
        }

        /// <summary>
        /// Has no setter; callers add code spaces to the returned list directly, as DeployVector
        /// and TestImage do.
        /// </summary>
        internal List<IconList> TestQueue
        {
            get { return pathTable; }
        }

        internal List<MenuItemProvider> PublishView
        {
            get { return dllPattern; }
        }

        internal List<ushort> ExtractProcess
        {
            get { return eventPublisher; }
        }

        /// <summary>
        /// Appends one value to the pool but refuses once the pool holds 65536 entries, so every
        /// index still fits the ushort offset a table entry stores. Returns false when the value
        /// was not added, and InsertProject then keeps the range unmerged.
        /// </summary>
        private bool NavigateStore(ushort disabledCommand)
        {
            if (eventPublisher.Count >= 65536)
            {
                return false;
            }

            eventPublisher.Add(disabledCommand);
            return true;
        }

        /// <summary>
        /// Adds a mapping from rebuildSymbol to createAssistant of kind initFile whose first code
        /// maps to refreshComponent; reversed bounds add nothing. Spans longer than 16383 are split
        /// recursively, with the second half's mapped start moved on by the same 16383. Example:
        /// 0..40000 at v becomes 0..16383 at v, then 16383..40000 at v+16383, which splits again
        /// into 16383..32766 at v+16383 and 32766..40000 at v+32766.
        /// </summary>
        internal void JoinTextFile(ushort rebuildSymbol, ushort createAssistant, FileList initFile, ushort refreshComponent)
        {
            if (rebuildSymbol > createAssistant)
            {
                return;
            }

            // Keeps every stored length within the same 16383 limit that InsertProject enforces
            // when merging.
            if (createAssistant - rebuildSymbol > 16383)
            {
                JoinTextFile(rebuildSymbol, (ushort)(rebuildSymbol + 16383), initFile, refreshComponent);
                JoinTextFile((ushort)(rebuildSymbol + 16383), createAssistant, initFile, (ushort)(refreshComponent + 16383));
                return;
            }

            MenuItemProvider menu;
            menu = new MenuItemProvider();

            // The entry stores its start and its length (end minus start), not its end;
            // DisconnectDevice holds the value for the first code.
            menu.DisableForm = rebuildSymbol;
            menu.RebuildNode = (ushort)(createAssistant - rebuildSymbol);
            menu.DisconnectQueue = initFile;
            menu.DisconnectDevice = refreshComponent;

            dllPattern.Add(menu);
        }

        /// <summary>
        /// Shortcut for a plain range: equal bounds become a one-code entry (FileList.lineMap),
        /// anything else a consecutive range (FileList.nextSession).
        /// </summary>
        internal void UnregisterStub(ushort rebuildSymbol, ushort createAssistant, ushort partitionDevice)
        {
            JoinTextFile(rebuildSymbol, createAssistant, (createAssistant - rebuildSymbol == 0) ? FileList.lineMap : FileList.nextSession, partitionDevice);
        }

        /// <summary>
        /// Sorts the mapping entries, then compacts them in place. lastIndex is the write position
        /// of the entry being extended and currentIndex is the entry being read; an entry that
        /// cannot be merged is copied to ++lastIndex, and the tail past lastIndex is cut off at the
        /// end. Fewer than two entries need no work.
        /// </summary>
        internal void InsertProject()
        {
            if (dllPattern.Count <= 1)
            {
                return;
            }

            // Uses the comparison MenuItemProvider.TestQueue; the binary searches in ToggleCommand
            // and OrderFile need the entries ordered by start code.
            dllPattern.Sort(new Comparison<MenuItemProvider>(MenuItemProvider.TestQueue));

            int lastIndex;
            int currentIndex;
            MenuItemProvider secondItem;
            lastIndex = 0;
            currentIndex = 1;

            for (; currentIndex < dllPattern.Count; currentIndex++)
            {
                secondItem = dllPattern[currentIndex];

                // FileList.rootOutput entries are never merged and are kept as they are.
                if (secondItem.DisconnectQueue == FileList.rootOutput)
                {
                    dllPattern[++lastIndex] = dllPattern[currentIndex];
                }
                else
                {
                    // A merge is only tried when the current entry begins right after the end of
                    // the last kept entry.
                    if (dllPattern[lastIndex].NavigateBitmap + 1 == dllPattern[currentIndex].DisableForm)
                    {
                        // True when the mapped values also run on: the last entry's length plus
                        // its offset plus one equals the current offset. Example: single 5→100
                        // followed by single 6→101 gives 0 + 100 + 1 = 101.
                        if (dllPattern[lastIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm + dllPattern[lastIndex].DisconnectDevice + 1 == dllPattern[currentIndex].DisconnectDevice)
                        {
                            // A single or consecutive entry takes in a continuing neighbour by
                            // becoming a consecutive range, as long as the combined length stays
                            // within 16383. With the example above, the result is 5..6 mapping
                            // from 100, with length 1.
                            if (dllPattern[lastIndex].DisconnectQueue == FileList.lineMap || dllPattern[lastIndex].DisconnectQueue == FileList.nextSession)
                            {
                                if (dllPattern[currentIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm <= 16383)
                                {
                                    dllPattern[lastIndex].DisconnectQueue = FileList.nextSession;
                                    dllPattern[lastIndex].RebuildNode = (ushort)(dllPattern[currentIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm);
                                    continue;
                                }
                            }

                            // A table entry is extended by a following single: the single's value
                            // is appended to the pool after the table's earlier values, and the
                            // table's length grows. If the pool is full, the single is kept on its
                            // own.
                            if (dllPattern[lastIndex].DisconnectQueue == FileList.nextAddress)
                            {
                                if (dllPattern[currentIndex].DisconnectQueue == FileList.lineMap)
                                {
                                    if (dllPattern[currentIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm <= 16383)
                                    {
                                        if (NavigateStore(dllPattern[currentIndex].DisconnectDevice) == true)
                                        {
                                            dllPattern[lastIndex].RebuildNode = (ushort)(dllPattern[currentIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm);
                                            continue;
                                        }

                                        dllPattern[++lastIndex] = dllPattern[currentIndex];
                                        continue;
                                    }
                                }
                            }

                            // Any other continuing pair is kept as a separate entry; both copy
                            // paths below do the same thing.
                            if (dllPattern[lastIndex].DisconnectQueue == FileList.nextAddress)
                            {
                                if (dllPattern[currentIndex].DisconnectQueue == FileList.nextSession)
                                {
                                    dllPattern[++lastIndex] = dllPattern[currentIndex];
                                    continue;
                                }

                                dllPattern[++lastIndex] = dllPattern[currentIndex];
                            }
                            else
                            {
                                dllPattern[++lastIndex] = dllPattern[currentIndex];
                            }
                        }
                        else
                        {
                            // Two neighbouring singles with unrelated values become a table. Both
                            // values go into the pool, and the last entry turns into
                            // FileList.nextAddress pointing at the first of them. Example: 5→100
                            // and 6→200 with an empty pool store 100 and 200 and set the offset to
                            // 0.
                            if (dllPattern[lastIndex].DisconnectQueue == FileList.lineMap && dllPattern[currentIndex].DisconnectQueue == FileList.lineMap)
                            {
                                if (NavigateStore(dllPattern[lastIndex].DisconnectDevice) == false || NavigateStore(dllPattern[currentIndex].DisconnectDevice) == false)
                                {
                                    dllPattern[++lastIndex] = dllPattern[currentIndex];
                                    continue;
                                }

                                dllPattern[lastIndex].DisconnectQueue = FileList.nextAddress;
                                dllPattern[lastIndex].RebuildNode = (ushort)(dllPattern[currentIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm);
                                // Count minus two is the index of the first of the two values just
                                // appended.
                                dllPattern[lastIndex].DisconnectDevice = (ushort)(eventPublisher.Count - 2);

                                continue;
                            }

                            // Values that do not run on can still be appended to an existing
                            // table, under the same length limit and pool check as in the
                            // continuing case.
                            if (dllPattern[lastIndex].DisconnectQueue == FileList.nextAddress)
                            {
                                if (dllPattern[currentIndex].DisconnectQueue == FileList.lineMap)
                                {
                                    if (dllPattern[currentIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm <= 16383)
                                    {
                                        if (NavigateStore(dllPattern[currentIndex].DisconnectDevice) == true)
                                        {
                                            dllPattern[lastIndex].RebuildNode = (ushort)(dllPattern[currentIndex].NavigateBitmap - dllPattern[lastIndex].DisableForm);
                                            continue;
                                        }

                                        dllPattern[++lastIndex] = dllPattern[currentIndex];
                                        continue;
                                    }
                                }
                            }

                            dllPattern[++lastIndex] = dllPattern[currentIndex];
                        }
                    }
                    else
                    {
                        // The entries are not adjacent, so no merge is possible.
                        dllPattern[++lastIndex] = dllPattern[currentIndex];
                    }
                }
            }

            // Drops the leftover entries past the compacted end.
            dllPattern.RemoveRange(lastIndex + 1, dllPattern.Count - lastIndex - 1);
        }

        /// <summary>
        /// Reads one code from stubList at changeLocate, big-endian, one byte at a time for up to
        /// four bytes. After each byte it checks the code spaces whose byte count equals the bytes
        /// read so far. The first space whose low..high range holds the value wins: its byte count
        /// goes to storeFile and the value is returned. Example: bytes 129 and 64 match no one-byte
        /// space, and then 129·256 + 64 = 33088 matches a two-byte space over 33088..65535. With no
        /// match, or with changeLocate at or past the end, the method reports a length of 1 and
        /// returns 0.
        /// </summary>
        internal int JoinAspect(byte[] stubList, int changeLocate, out int storeFile)
        {
            int toggleDevice;
            toggleDevice = 0;

            {
                int rangeIndex;
                int byteIndex;
                int byteCount;

                // Limits reading to the end of the array; a zero or negative count skips the loop.
                byteCount = Math.Min(stubList.Length - changeLocate, 4);

                for (byteIndex = 0; byteIndex < byteCount; byteIndex++)
                {
                    toggleDevice = (toggleDevice << 8) | stubList[byteIndex + changeLocate];

                    for (rangeIndex = 0; rangeIndex < pathTable.Count; rangeIndex++)
                    {
                        if (pathTable[rangeIndex].SaveMethod == byteIndex + 1)
                        {
                            if (toggleDevice >= pathTable[rangeIndex].DisableForm)
                            {
                                if (toggleDevice <= pathTable[rangeIndex].RebuildNode)
                                {
                                    storeFile = byteIndex + 1;
                                    return toggleDevice;
                                }
                            }
                        }
                    }
                }
            }

            storeFile = 1;
            return 0;
        }

        /// <summary>
        /// Maps one code to a single value. A binary search finds the entry whose start..end holds
        /// setStatus, and the result is the code minus the start plus the offset. Example: an entry
        /// starting at 10 with offset 300 maps code 12 to 302. Table entries use that sum as a pool
        /// index instead. FileList.rootOutput entries give -1 because they map to several values,
        /// which OrderFile returns.
        /// </summary>
        internal int ToggleCommand(int setStatus)
        {
            int mappedIndex;
            int low;
            int middle;
            int high;

            low = 0;
            high = dllPattern.Count - 1;

            while (low <= high)
            {
                middle = (low + high) >> 1;

                if (setStatus < dllPattern[middle].DisableForm)
                {
                    high = middle - 1;
                }
                else
                {
                    // NavigateBitmap is treated as the entry's last code.
                    if (setStatus > dllPattern[middle].NavigateBitmap)
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        mappedIndex = setStatus - dllPattern[middle].DisableForm + dllPattern[middle].DisconnectDevice;

                        if (dllPattern[middle].DisconnectQueue == FileList.nextAddress)
                        {
                            // An index outside the pool gives -1, the same result as an unmapped
                            // code.
                            if (mappedIndex < 0 || mappedIndex >= eventPublisher.Count)
                            {
                                return -1;
                            }

                            return eventPublisher[mappedIndex];
                        }

                        if (dllPattern[middle].DisconnectQueue == FileList.rootOutput)
                        {
                            return -1;
                        }

                        return mappedIndex;
                    }
                }
            }

            // No range here holds the code, so the fallback dictionary is asked, and it may pass
            // the code on down its own chain.
            if (dllPath != null)
            {
                return dllPath.ToggleCommand(setStatus);
            }

            return -1;
        }

        /// <summary>
        /// Works like ToggleCommand but writes the mapped values into lockAssistant and returns how
        /// many it wrote; 0 means none. Single-value kinds need at least one slot, and
        /// FileList.rootOutput entries copy a run of values from the pool.
        /// </summary>
        internal int OrderFile(int showDevice, int[] lockAssistant)
        {
            int storeIndex;
            int mappedIndex;
            int middle;
            int high;
            int low;

            low = 0;
            high = dllPattern.Count - 1;

            while (low <= high)
            {
                middle = (low + high) >> 1;

                if (showDevice < dllPattern[middle].DisableForm)
                {
                    high = middle - 1;
                }
                else
                {
                    if (showDevice > dllPattern[middle].NavigateBitmap)
                    {
                        low = middle + 1;
                    }
                    else
                    {
                        mappedIndex = showDevice - dllPattern[middle].DisableForm + dllPattern[middle].DisconnectDevice;

                        if (dllPattern[middle].DisconnectQueue == FileList.nextAddress)
                        {
                            // A table entry maps to exactly one value, so one output slot is
                            // enough.
                            if (mappedIndex < 0 || mappedIndex >= eventPublisher.Count || lockAssistant.Length < 1)
                            {
                                return 0;
                            }

                            lockAssistant[0] = eventPublisher[mappedIndex];
                            return 1;
                        }

                        if (dllPattern[middle].DisconnectQueue == FileList.rootOutput)
                        {
                            // For these entries the offset points at a count in the pool, followed
                            // by that many values. Example: a pool holding 2, 70, 71 from index k
                            // gives a count of 2, copies 70 and 71, and returns 2.
                            storeIndex = dllPattern[middle].DisconnectDevice;

                            // Returns 0 for an offset outside the pool, a run that would end past
                            // the pool, or a run longer than the output array.
                            if (storeIndex < 0 || storeIndex >= eventPublisher.Count ||
                                storeIndex + eventPublisher[storeIndex] >= eventPublisher.Count ||
                                eventPublisher[storeIndex] > lockAssistant.Length)
                            {
                                return 0;
                            }

                            {
                                int valueIndex;

                                for (valueIndex = 0; valueIndex < eventPublisher[storeIndex]; valueIndex++)
                                {
                                    lockAssistant[valueIndex] = eventPublisher[storeIndex + valueIndex + 1];
                                }
                            }

                            return eventPublisher[storeIndex];
                        }

                        // Single and consecutive entries write their computed value into the first
                        // slot.
                        if (lockAssistant.Length < 1)
                        {
                            return 0;
                        }

                        lockAssistant[0] = mappedIndex;
                        return 1;
                    }
                }
            }

            // Unmatched codes go to the fallback dictionary, as in ToggleCommand.
            if (dllPath != null)
            {
                return dllPath.OrderFile(showDevice, lockAssistant);
            }

            return 0;
        }

        /// <summary>
        /// Builds a dictionary with one code space of refreshComponent bytes over 0..65535 and a
        /// range that maps every code to itself. overviewLink chooses the second part of the name
        /// and is stored in DisconnectDevice. UnregisterStub splits the 0..65535 range into
        /// 16383-wide pieces whose offsets move along with their starts, and InsertProject then
        /// sorts them.
        /// </summary>
        internal static ToolbarDictionary TestImage(bool overviewLink, int refreshComponent)
        {
            ToolbarDictionary dictionary;
            dictionary = new ToolbarDictionary();

            dictionary.NavigateBitmap = SelectionService.CloneDialog(144) +
            ((overviewLink == false) ? SelectionService.CloneDialog(163) : SelectionService.CloneDialog(166));

            dictionary.DisconnectDevice = overviewLink;

            // The arguments go in the order byte count, low code, high code, the same order
            // DeployVector uses.
            dictionary.TestQueue.Add(new IconList((ushort)refreshComponent, (ushort)0, (ushort)65535));
            dictionary.UnregisterStub(0, 65535, 0);

            dictionary.InsertProject();
            return dictionary;
        }

        /// <summary>
        /// Parses a decoded map stream. Marker tokens switch between a code-space section, a
        /// single-code section and a range section. Inside a section, each token is stored in
        /// locationStub as a value followed by its byte length, so valueCount grows by two per
        /// token. Two tokens make a code space or a single mapping, and three make a range. The
        /// loop stops on a negative length or an end token type, and InsertProject then sorts and
        /// merges what was read.
        /// </summary>
        internal static ToolbarDictionary DeployVector(PdfCosStream stubList)
        {
            bool readingSingles;
            bool readingRanges;
            bool readingCodeSpace;
            bool finished;
            int tokenLength;
            int valueCount;
            string token;
            PdfBlockStream cleanDictionary;
            byte[] changeLocate;
            ushort[] locationStub;
            ToolbarDictionary setStatus;

            ImageLoader reader;
            FunctionFactory tokenType;

            setStatus = new ToolbarDictionary();
            setStatus.DisconnectDevice = true;

            // Token buffer handed to the reader; PublishView returns how many bytes of it the
            // current token fills.
            changeLocate = new byte[16384];

            readingSingles = false;
            readingRanges = false;
            readingCodeSpace = false;

            // Any other stream type turns into null here, because the as-cast yields null.
            cleanDictionary = stubList.DecodedStream as PdfBlockStream;

            finished = false;
            tokenLength = 0;
            valueCount = 0;

            locationStub = new ushort[128];

            reader = new ImageLoader(cleanDictionary);

            tokenType = FunctionFactory.previousKeywords;

            while (finished == false)
            {
                tokenLength = reader.PublishView(changeLocate, out tokenType);

                if (tokenLength < 0 || tokenType == FunctionFactory.previousKeywords)
                {
                    finished = true;
                    break;
                }

                // The trimmed text is only used to recognise section markers; values are parsed
                // from the raw bytes further down.
                token = Encoding.UTF8.GetString(changeLocate, 0, tokenLength).Trim();

                if (token == SelectionService.CloneDialog(169))
                {
                    readingCodeSpace = true;
                    valueCount = 0;
                }
                else if (token == SelectionService.CloneDialog(208))
                {
                    readingCodeSpace = false;
                }
                else if (token == SelectionService.CloneDialog(243))
                {
                    readingSingles = true;
                    valueCount = 0;
                }
                else if (token == SelectionService.CloneDialog(268))
                {
                    readingRanges = true;
                    valueCount = 0;
                }
                else if (token == SelectionService.CloneDialog(295))
                {
                    readingSingles = false;
                }
                else if (token == SelectionService.CloneDialog(316))
                {
                    readingRanges = false;
                }
                else if (readingCodeSpace == true)
                {
                    // A code-space bound is kept as raw bytes, and its token length is stored as
                    // the code's byte count.
                    locationStub[valueCount] = ToolbarDictionary.ChangeStub(changeLocate, tokenLength);
                    locationStub[valueCount + 1] = (ushort)tokenLength;

                    // The second token completes the pair as low value, low length and high value;
                    // the high token's length is not used.
                    if ((valueCount += 2) == 4)
                    {
                        setStatus.TestQueue.Add(new IconList(
                            locationStub[1],
                            locationStub[0],
                            locationStub[2]));

                        valueCount = 0;
                    }
                }
                else if (readingSingles == true || readingRanges == true)
                {
                    // Tokens of type lastNode are read as one- or two-byte codes, and any other
                    // token is parsed as decimal digits.
                    if (tokenType == FunctionFactory.lastNode)
                    {
                        locationStub[valueCount] = ToolbarDictionary.ChangeStub(changeLocate, tokenLength);
                    }
                    else
                    {
                        locationStub[valueCount] = (ushort)ToolbarDictionary.FormatToolbar(changeLocate, tokenLength);
                    }

                    locationStub[valueCount + 1] = (ushort)tokenLength;

                    if ((valueCount += 2) == 4)
                    {
                        // A single mapping takes the source code from slot 0 and the mapped value
                        // from slot 2, and is added as a one-code entry.
                        if (readingSingles == true)
                        {
                            setStatus.JoinTextFile(locationStub[0],
                                locationStub[0],
                                FileList.lineMap,
                                locationStub[2]);

                            valueCount = 0;
                        }
                        else
                        {
                            if (readingRanges == false)
                            {
                                valueCount = 0;
                            }
                        }
                    }

                    // In a range section, the third token completes the low code, the high code
                    // and the first mapped value.
                    if (valueCount == 6)
                    {
                        if (readingRanges == true)
                        {
                            setStatus.JoinTextFile(locationStub[0],
                                locationStub[2],
                                FileList.nextSession,
                                locationStub[4]);
                        }

                        valueCount = 0;
                    }
                }
            }

            // Sorting and merging must happen before ToggleCommand or OrderFile can binary-search
            // the entries.
            setStatus.InsertProject();
            return setStatus;
        }

        /// <summary>
        /// Reads one whitespace-delimited token from the stream into dllPath. Leading spaces, line
        /// feeds, carriage returns and tabs are skipped; the first such byte after content ends the
        /// token and is consumed. End of stream or a full buffer also ends the token. Returns the
        /// number of bytes stored, so 0 means the stream held only whitespace or had ended.
        /// </summary>
        private static int DisableDisk(Stream actionDefinition, byte[] dllPath)
        {
            int dllPattern;
            int pathTable;
            bool extensionList;

            dllPattern = 0;
            pathTable = 0;
            extensionList = false;

            while (dllPattern < dllPath.Length)
            {
                pathTable = actionDefinition.ReadByte();

                if (pathTable == -1)
                {
                    break;
                }

                if (pathTable == 32 || pathTable == 10 || pathTable == 13 || pathTable == 9)
                {
                    if (extensionList == false)
                    {
                        continue;
                    }
                    break;
                }

                dllPath[dllPattern++] = (byte)pathTable;
                extensionList = true;
            }

            return dllPattern;
        }

        /// <summary>
        /// Turns a one- or two-byte code into a number, big-endian; any other length gives 0.
        /// Example: bytes 1 and 32 give 256 + 32 = 288.
        /// </summary>
        private static ushort ChangeStub(byte[] argDictionary, int segmentAssistant)
        {
            ushort eventPublisher;
            eventPublisher = 0;

            if (segmentAssistant == 1)
            {
                eventPublisher = argDictionary[0];
            }
            else if (segmentAssistant == 2)
            {
                eventPublisher = (ushort)((256 * argDictionary[0]) + argDictionary[1]);
            }

            return eventPublisher;
        }

        /// <summary>
        /// Parses the first offsetCoordinates bytes as decimal digits, right to left, with a place
        /// value that grows by ten each step. Example: the bytes of "123" give 3 + 20 + 100 = 123.
        /// Each byte is turned into a digit by subtracting '0', and an empty token gives 0.
        /// </summary>
        private static int FormatToolbar(byte[] queryResults, int offsetCoordinates)
        {
            int pathTable;
            int extensionList;
            int dllPath;
            int actionDefinition;

            pathTable = 0;
            extensionList = 1;

            for (dllPath = offsetCoordinates - 1; dllPath >= 0; dllPath--)
            {
                actionDefinition = queryResults[dllPath] - '0';
                pathTable = pathTable + (actionDefinition * extensionList);
                extensionList *= 10;
            }

            return pathTable;
        }

        /// <summary>
        /// Returns the predefined dictionary for a known map name by calling the matching factory;
        /// some factories answer to two names. Any other name throws NotSupportedException, with
        /// the name placed inside the message.
        /// </summary>
        internal static ToolbarDictionary ReplacePartition(string positionCoordinates)
        {
            ToolbarDictionary dllPattern;
            dllPattern = null;

            if (positionCoordinates == SelectionService.CloneDialog(339))
            {
                dllPattern = ProcessRegistry();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(372))
            {
                dllPattern = PublishAddin();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(403) || positionCoordinates == SelectionService.CloneDialog(440))
            {
                dllPattern = RebuildSymbol();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(477))
            {
                dllPattern = ChangeForm();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(514))
            {
                dllPattern = ReduceTextFile();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(539) || positionCoordinates == SelectionService.CloneDialog(564))
            {
                dllPattern = ToggleWindow();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(589))
            {
                dllPattern = RegisterSolution();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(616))
            {
                dllPattern = ExitFile();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(645))
            {
                dllPattern = PrintFile();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(676))
            {
                dllPattern = UpdateActivator();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(703))
            {
                dllPattern = CopyAssistant();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(730))
            {
                dllPattern = PublishClient();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(759) || positionCoordinates == SelectionService.CloneDialog(780))
            {
                dllPattern = DisconnectAssistant();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(803) || positionCoordinates == SelectionService.CloneDialog(820))
            {
                dllPattern = AttachDialog();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(837))
            {
                dllPattern = RebuildDialog();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(858))
            {
                dllPattern = SplitVector();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(879) || positionCoordinates == SelectionService.CloneDialog(972))
            {
                dllPattern = CloneTreeNode();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(908))
            {
                dllPattern = CleanPane();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(937))
            {
                dllPattern = ViewControl();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(1003))
            {
                dllPattern = CopyPane();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(1028))
            {
                dllPattern = ClearActivity();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(1049))
            {
                dllPattern = DisposeView();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(1074))
            {
                dllPattern = EditVector();
            }
            else if (positionCoordinates == SelectionService.CloneDialog(1103))
            {
                dllPattern = FreeDevice();
            }
            else
            {
                throw new NotSupportedException(SelectionService.CloneDialog(1130) + positionCoordinates + SelectionService.CloneDialog(1149));
            }

            return dllPattern;
        }
    }
}
