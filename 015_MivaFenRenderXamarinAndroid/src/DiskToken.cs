/*
 * Maps byte sequences to numeric codes for a PDF CMap: it holds code-space ranges for splitting
 * input bytes into codes, plus sorted mapping ranges for looking those codes up. Ranges are added
 * through SplitPage or RebuildAspect, either by parsing a CMap stream (NavigateAssembly) or by
 * building an identity map (OrderXmlFile). FormatDeployment must then run to sort and merge them.
 * Merged ranges with scattered targets store their values in the shared nextColor pool, and both
 * lookups (CheckDirectory, UpdateToolbar) binary-search the sorted ranges. A lookup that finds
 * nothing falls back to the DiskToken held in lastUserData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
    partial class DiskToken
    {
        /// <summary>
        /// Name of the map, exposed as DisconnectServer; OrderXmlFile sets it to "Identity-"
        /// followed by V or H.
        /// </summary>
        string containerToken;

        /// <summary>
        /// Fallback map: CheckDirectory and UpdateToolbar recurse into it when no local range
        /// contains the code, so a chain of maps is searched in order.
        /// </summary>
        DiskToken lastUserData;

        /// <summary>
        /// Flag exposed as ResolveReference; OrderXmlFile sets it true for the "V" variant and
        /// NavigateAssembly always sets it true.
        /// </summary>
        bool lockHeader;
        /// <summary>
        /// Code-space ranges that QuoteForm tests, each carrying a byte count, a low value and a
        /// high value.
        /// </summary>
        List<GroupSerializer> firstKeywords;

        /// <summary>
        /// Mapping ranges. Until FormatDeployment runs they are unsorted and unmerged, and the
        /// binary searches in the lookups are only valid after that sort.
        /// </summary>
        List<DeviceAttribute> previousQuery;

        /// <summary>
        /// Shared pool of ushort values that array-type ranges index into via their
        /// ResolveReference; RemoveDrive caps it at 65536 entries.
        /// </summary>
        List<ushort> nextColor;

        /// <summary>
        /// All three lists are created here, so the list properties never return null and callers
        /// can add to them at once.
        /// </summary>
        internal DiskToken()
        {
            firstKeywords = new List<GroupSerializer>();

            previousQuery = new List<DeviceAttribute>();

            nextColor = new List<ushort>();
        }

        internal string DisconnectServer { get { return containerToken; } set { containerToken = value; } }

        internal DiskToken CloneImage { get { return lastUserData; } set { lastUserData = value; } }

        internal bool ResolveReference { get { return lockHeader; } set { lockHeader = value; } }

        internal List<GroupSerializer> AttachView { get { return firstKeywords; } }

        internal List<DeviceAttribute> DetachProject { get { return previousQuery; } }

        /// <summary>
        /// Exposes the live pool, so anything added through it shifts the indexes that later merges
        /// compute from nextColor.Count.
        /// </summary>
        internal List<ushort> ToggleDrive { get { return nextColor; } }

        /// <summary>
        /// Appends a value to the pool unless it already holds 65536 entries, returning whether it
        /// was stored. Merge steps in FormatDeployment fall back to keeping ranges separate when
        /// this returns false.
        /// </summary>
        bool RemoveDrive(ushort containerToken)
        {
            // 65536 entries cover every index a ushort ResolveReference can address; a further
            // value could not be referenced.
            if (nextColor.Count >= 65536)
            {
                return false;
            }

            nextColor.Add(containerToken);

            return true;

        }

        /// <summary>
        /// Adds a mapping from the source codes start..end to consecutive targets beginning at the
        /// last argument, with the given range type. Spans wider than 16383 are split recursively
        /// so that no stored ConnectDomain exceeds 16383.
        /// </summary>
        internal void SplitPage(ushort containerToken, ushort lastUserData, OutlineAttribute lockHeader, ushort firstKeywords)
        {
            // An inverted range (start greater than end) adds nothing.
            if (containerToken > lastUserData)
            {
                return;
            }

            // Example: start 100, end 20000, target 5 has a span of 19900, so it becomes (100,
            // 16483, target 5) and (16483, 20000, target 16388); the second span of 3517 is then
            // stored as one entry.
            if ((lastUserData - containerToken) > 16383)
            {
                this.SplitPage(containerToken, (ushort)(containerToken + 16383), lockHeader, firstKeywords);
                this.SplitPage((ushort)(containerToken + 16383), lastUserData, lockHeader, (ushort)(firstKeywords + 16383));
            }
            else
            {
                // ListVector holds the first source code, ConnectDomain the span (end minus
                // start), and ResolveReference the first target.
                DeviceAttribute rangeKey = new DeviceAttribute();

                rangeKey.ListVector = containerToken;

                rangeKey.ConnectDomain = (ushort)(lastUserData - containerToken);

                rangeKey.CloneImage = lockHeader;

                rangeKey.ResolveReference = firstKeywords;

                previousQuery.Add(rangeKey);
            }
        }

        /// <summary>
        /// Adds a start..end to target mapping, choosing the single-code type when start equals end
        /// and the range type otherwise.
        /// </summary>
        internal void RebuildAspect(ushort containerToken, ushort lastUserData, ushort lockHeader)
        {
            SplitPage(containerToken, lastUserData, (lastUserData - containerToken) == 0 ? OutlineAttribute.containerToken : OutlineAttribute.lastUserData, lockHeader);
        }

        /// <summary>
        /// Sorts the mapping ranges with DeviceAttribute.AttachView, then compacts them in place.
        /// newIndex is the last kept entry and rangeIndex scans forward, so each entry is either
        /// absorbed into the kept one or copied to the next write slot. Absorbed spans are capped
        /// at 16383, as in SplitPage.
        /// </summary>
        internal void FormatDeployment()
        {
            // With zero or one range there is nothing to sort or merge.
            if (previousQuery.Count <= 1)
            {
                return;
            }

            previousQuery.Sort(DeviceAttribute.AttachView);

            // Entry 0 is always kept as the first merge target; the scan starts at 1.
            int newIndex = 0;

            int rangeIndex = 1;
            
            DeviceAttribute currentRange = previousQuery[rangeIndex];

            for (; rangeIndex < previousQuery.Count; rangeIndex++)
            {
                currentRange = previousQuery[rangeIndex];

                // Entries of this type are never merged and are copied through unchanged.
                if (currentRange.CloneImage == OutlineAttribute.firstKeywords)
                {
                    previousQuery[++newIndex] = previousQuery[rangeIndex];
                }
                else
                {

                    // Merging is only considered when the current range starts right after the
                    // kept range ends, for example kept 10..19 followed by current 20..25.
                    if (previousQuery[newIndex].DisconnectServer + 1 == previousQuery[rangeIndex].ListVector)
                    {
                        // Tests whether targets also continue: the kept range's last target plus
                        // one must equal the current first target. Example: kept 10..19 to target
                        // 100 ends at target 109, so the current range must start at target 110.
                        if ((previousQuery[newIndex].DisconnectServer - previousQuery[newIndex].ListVector + previousQuery[newIndex].ResolveReference + 1) == previousQuery[rangeIndex].ResolveReference)
                        {

                            // A single or range entry followed by a continuous one becomes a plain
                            // range, e.g. 10 to 5 and 11 to 6 merge into 10..11 to 5, provided the
                            // combined span stays within 16383.
                            if (previousQuery[newIndex].CloneImage == OutlineAttribute.containerToken || previousQuery[newIndex].CloneImage == OutlineAttribute.lastUserData)
                            {
                                if ((previousQuery[rangeIndex].DisconnectServer - previousQuery[newIndex].ListVector) <= 16383)
                                {
                                    previousQuery[newIndex].CloneImage = OutlineAttribute.lastUserData;

                                    previousQuery[newIndex].ConnectDomain = (ushort)(previousQuery[rangeIndex].DisconnectServer - previousQuery[newIndex].ListVector);
                                    continue;
                                }

                            }

                            // An array entry can absorb a following single code by appending its
                            // target to the pool, because array entries read every target from
                            // nextColor.
                            if (previousQuery[newIndex].CloneImage == OutlineAttribute.lockHeader)
                            {
                                if (previousQuery[rangeIndex].CloneImage == OutlineAttribute.containerToken)
                                {
                                    if ((previousQuery[rangeIndex].DisconnectServer - previousQuery[newIndex].ListVector) <= 16383)
                                    {

                                        // If the pool is full, the single code is kept as its own
                                        // entry instead.
                                        if (RemoveDrive(previousQuery[rangeIndex].ResolveReference) == true)
                                        {
                                            previousQuery[newIndex].ConnectDomain = (ushort)(previousQuery[rangeIndex].DisconnectServer - previousQuery[newIndex].ListVector);
                                            continue;
                                        }
                                        else
                                        {
                                            previousQuery[++newIndex] = previousQuery[rangeIndex];
                                            continue;
                                        }
                                    }

                                }

                            }

                            // An array entry followed by a continuous multi-code range stays
                            // separate.
                            if (previousQuery[newIndex].CloneImage == OutlineAttribute.lockHeader)
                            {
                                if (previousQuery[rangeIndex].CloneImage == OutlineAttribute.lastUserData)
                                {
                                    previousQuery[++newIndex] = previousQuery[rangeIndex];
                                    continue;
                                }
                            }

                            // Any other continuous pair that could not merge is kept as a separate
                            // entry.
                            previousQuery[++newIndex] = previousQuery[rangeIndex];

                        }
                        else
                        {
                            // Two adjacent single codes with unrelated targets, e.g. 10 to 5 and
                            // 11 to 9, become one array entry whose targets 5 and 9 are appended
                            // to the pool.
                            if (previousQuery[newIndex].CloneImage == OutlineAttribute.containerToken && previousQuery[rangeIndex].CloneImage == OutlineAttribute.containerToken)
                            {
                                // Both values are pushed before the result is checked, so a full
                                // pool can leave one orphan value in nextColor while the two
                                // entries stay separate.
                                bool stored = RemoveDrive(previousQuery[newIndex].ResolveReference);

                                stored &= RemoveDrive(previousQuery[rangeIndex].ResolveReference);

                                if (stored == true)
                                {
                                    previousQuery[newIndex].CloneImage = OutlineAttribute.lockHeader;

                                    previousQuery[newIndex].ConnectDomain = (ushort)(previousQuery[rangeIndex].DisconnectServer - previousQuery[newIndex].ListVector);

                                    // The two values just appended are the last two in the pool,
                                    // so the array starts at Count minus 2.
                                    previousQuery[newIndex].ResolveReference = (ushort)(nextColor.Count - 2);
                                    continue;
                                }
                                else
                                {
                                    previousQuery[++newIndex] = previousQuery[rangeIndex];
                                    continue;
                                }

                            }


                            // As in the continuous case, an array entry absorbs a following single
                            // code by appending its target, within the 16383 span cap and pool
                            // limit.
                            if (previousQuery[newIndex].CloneImage == OutlineAttribute.lockHeader)
                            {
                                if (previousQuery[rangeIndex].CloneImage == OutlineAttribute.containerToken)
                                {
                                    if ((previousQuery[rangeIndex].DisconnectServer - previousQuery[newIndex].ListVector) <= 16383)
                                    {

                                        if (RemoveDrive(previousQuery[rangeIndex].ResolveReference) == true)
                                        {
                                            previousQuery[newIndex].ConnectDomain = (ushort)(previousQuery[rangeIndex].DisconnectServer - previousQuery[newIndex].ListVector);
                                            continue;
                                        }
                                        else
                                        {
                                            previousQuery[++newIndex] = previousQuery[rangeIndex];
                                            continue;
                                        }
                                    }

                                }

                            }

                            // Adjacent but non-mergeable pairs are kept separately.
                            previousQuery[++newIndex] = previousQuery[rangeIndex];
                        }


                    }
                    else
                    {
                        // Ranges with a gap between them are never merged.
                        previousQuery[++newIndex] = previousQuery[rangeIndex];
                    }
                }
            }

            // Drops the slots past the last kept entry, which hold stale references left behind by
            // the compaction.
            previousQuery.RemoveRange(newIndex + 1, previousQuery.Count - newIndex - 1);
        }

        /// <summary>
        /// Reads one code from the bytes at the given offset, growing it byte by byte up to four
        /// bytes. It returns the first prefix that falls inside a code-space range declared for
        /// that byte length, with the out parameter set to the number of bytes consumed.
        /// </summary>
        internal int QuoteForm(byte[] containerToken, int lastUserData, out int lockHeader)
        {

            int firstKeywords = 0;


            // The limit also stops at the end of the array, so a code near the end of the buffer
            // reads fewer bytes.
            for (int firstKeywordInt = Math.Min(containerToken.Length - lastUserData, 4), index = 0; index < firstKeywordInt; index++)
            {

                // Big-endian accumulation: bytes 0x12 then 0x34 give 0x12 after the first step and
                // 0x1234 (4660) after the second.
                firstKeywords = firstKeywords << 8 | containerToken[index + lastUserData];

                for (int cmapTableIndex = 0; cmapTableIndex < this.firstKeywords.Count; cmapTableIndex++)
                {
                    // Only ranges whose byte count equals the bytes read so far are tested, so a
                    // one-byte prefix cannot match a two-byte range.
                    if (this.firstKeywords[cmapTableIndex].DisconnectPage == index + 1)
                    {
                        if (firstKeywords >= this.firstKeywords[cmapTableIndex].ListVector)
                        {
                            if (firstKeywords <= this.firstKeywords[cmapTableIndex].ConnectDomain)
                            {

                                // The shortest matching prefix wins, since the loop returns at the
                                // first hit.
                                lockHeader = index + 1;

                                return firstKeywords;
                            }
                        }
                    }

                }
            }

            // When nothing matches, one byte is reported as consumed and code 0 is returned, so
            // callers still advance.
            lockHeader = 1;

            return 0;
        }

        /// <summary>
        /// Looks up one source code in the sorted ranges by binary search on ListVector and the
        /// inclusive end DisconnectServer. It returns the mapped value, -1 for the non-mapping
        /// type, or the fallback map's answer when no range contains the code.
        /// </summary>
        internal int CheckDirectory(int containerToken)
        {

            int left = 0;

            int right = this.previousQuery.Count - 1;

            int mid;

            DeviceAttribute item;

            int index;


            // Assumes FormatDeployment has left the ranges sorted and non-overlapping; otherwise
            // the search can miss a containing range.
            while (left <= right)
            {

                mid = (left + right) >> 1;

                item = this.previousQuery[mid];

                if (containerToken < item.ListVector)
                {
                    right = mid - 1;
                }
                else if (containerToken > item.DisconnectServer)
                {
                    left = mid + 1;
                }
                else
                {

                    // Offset into the range plus its first target. Example: code 15 in a range
                    // starting at 10 with target 100 gives 105.
                    index = (containerToken - item.ListVector) + item.ResolveReference;

                    // For array entries the same sum is instead an index into the pool, and the
                    // value stored there is returned.
                    if (item.CloneImage == OutlineAttribute.lockHeader)
                    {

                        return nextColor[index];
                    }
                    else if (item.CloneImage == OutlineAttribute.firstKeywords)
                    {
                        return -1;
                    }

                    // For single and range entries the sum itself is the mapped value.
                    return index;
                }
            }

            // Only reached when no local range contains the code; -1 is returned when there is no
            // fallback either.
            if (this.lastUserData != null)
            {
                return lastUserData.CheckDirectory(containerToken);
            }

            return -1;
        }

        /// <summary>
        /// Same binary search as CheckDirectory, but it writes the mapped values into the caller's
        /// array and returns how many were written: 1 for ordinary entries, a stored length for
        /// multi-value entries, and 0 when nothing maps. The caller's array must be long enough for
        /// the longest run.
        /// </summary>
        internal int UpdateToolbar(int containerToken, int[] lastUserData)
        {

            int left = 0;
            int right = this.previousQuery.Count - 1;
            int mid;
            int index;
            int count;
            int i;
            int len;
            DeviceAttribute item;

            while (left <= right)
            {

                mid = (left + right) >> 1;

                item = this.previousQuery[mid];

                if (containerToken < item.ListVector)
                {
                    right = mid - 1;
                }
                else if (containerToken > item.DisconnectServer)
                {
                    left = mid + 1;
                }
                else
                {

                    index = (containerToken - item.ListVector) + item.ResolveReference;

                    // The array entry's value is taken from the pool at the computed index.
                    if (item.CloneImage == OutlineAttribute.lockHeader)
                    {
                        lastUserData[0] = nextColor[index];
                        return 1;
                    }
                    else if (item.CloneImage == OutlineAttribute.firstKeywords)
                    {

                        // For this type, ResolveReference points at a run in the pool: a length
                        // followed by that many values. For example, pool entries 2, 7, 8 yield
                        // output 7, 8 and a return of 2.
                        count = item.ResolveReference;

                        len = nextColor[count];

                        for (i = 0; i < len; i++)
                        {
                            lastUserData[i] = nextColor[count + i + 1];
                        }

                        // Returns the run length read from the pool, which may be 0, in which case
                        // nothing is written.
                        return nextColor[count];
                    }

                    // Ordinary entries write the computed value itself.
                    lastUserData[0] = index;

                    return 1;
                }
            }

            // The fallback map writes into the same output array.
            if (this.lastUserData != null)
            {
                return this.lastUserData.UpdateToolbar(containerToken, lastUserData);
            }

            return 0;
        }

        /// <summary>
        /// Builds an identity map: one code-space range of the given byte width covering 0..65535,
        /// and every code 0..65535 mapped to itself. The bool selects the V or H name and sets the
        /// flag.
        /// </summary>
        internal static DiskToken OrderXmlFile(bool containerToken, int lastUserData)
        {
            DiskToken diskToken = new DiskToken();


            diskToken.DisconnectServer = "Identity-" + (containerToken ? "V" : "H");

            diskToken.ResolveReference = containerToken;

            // The code-space constructor receives the byte width, low value 0 and high value
            // 65535.
            diskToken.AttachView.Add(new GroupSerializer((ushort)lastUserData, 0, 65535));

            // SplitPage breaks this span into chunks of at most 16383 codes, so several range
            // entries are stored.
            diskToken.RebuildAspect(0, 65535, 0);

            // Sorting here makes the result ready for the binary-search lookups.
            diskToken.FormatDeployment();

            return diskToken;
        }

        /// <summary>
        /// Builds a map by tokenizing a decoded CMap stream. The begin and end operators switch
        /// between code-space mode and range mode, and tokens read in those modes are collected
        /// into small groups. Each complete group becomes either a code-space range or a mapping
        /// range, and the ranges are sorted and merged at the end.
        /// </summary>
        internal static DiskToken NavigateAssembly(PdfCosStream containerToken)
        {
            DiskToken diskToken = new DiskToken();

            diskToken.ResolveReference = true;

            // Each token is read into this 16384-byte buffer, and only the first bytesRead bytes
            // are used.
            byte[] dataSourceBytes = new byte[16384];

            bool rangeOn = false;

            bool rangeOnLocked = false;

            bool listToken = false;

            // The decoded stream is cast without a null check; the tokenizer below receives
            // whatever the cast yields.
            PdfBlockStream pdfBlockStream = containerToken.DecodedStream as PdfBlockStream;

            bool streamEnd = false;

            int bytesRead = 0;

            int expectedValueAttributesCount = 0;

            ushort[] extensionExpectedValuesCollection = new ushort[128];

            DialogEventArgs dialogEventArgs = new DialogEventArgs(pdfBlockStream);

            // The type reported with each token decides both when to stop and how range tokens are
            // decoded.
            DialogList bytesReadType = DialogList.rootValues;

            while (!streamEnd)
            {
                bytesRead = dialogEventArgs.DetachProject(dataSourceBytes, out bytesReadType);

                // A negative count or the terminating token type ends parsing; there is no other
                // exit from the loop.
                if (bytesRead < 0 || bytesReadType == DialogList.rootValues)
                {
                    streamEnd = true;

                    break;
                }

                // Tokens are compared as trimmed UTF-8 text to recognize operators.
                string syntaxElement = System.Text.Encoding.UTF8.GetString(dataSourceBytes, 0, bytesRead).Trim();


                // Every begin operator resets the group counter, so a partial group left from
                // earlier input cannot shift the fields of the next one.
                if (syntaxElement == "begincodespacerange")
                {
                    listToken = true;

                    expectedValueAttributesCount = 0;
                }
                else if (syntaxElement == "endcodespacerange")
                {
                    listToken = false;
                }
                else if (syntaxElement == "begincidrange")
                {
                    rangeOn = true;

                    expectedValueAttributesCount = 0;
                }
                else if (syntaxElement == "beginnotdeclaredrange")
                {
                    rangeOnLocked = true;

                    expectedValueAttributesCount = 0;
                }
                else if (syntaxElement == "endcidrange")
                {
                    rangeOn = false;
                }
                else if (syntaxElement == "endnotdeclaredrange")
                {
                    rangeOnLocked = false;
                }
                else if (listToken)
                {

                    // Each code-space token adds two slots: its decoded value and its byte length.
                    // Two tokens fill four slots: low value, low length, high value, high length.
                    extensionExpectedValuesCollection[expectedValueAttributesCount++] = DisconnectPartition(dataSourceBytes, bytesRead);

                    extensionExpectedValuesCollection[expectedValueAttributesCount++] = (ushort)bytesRead;

                    if (expectedValueAttributesCount == 4)
                    {
                        // Arguments are the low token's byte length, its value and the high value;
                        // the high token's length is not used.
                        diskToken.AttachView.Add(new GroupSerializer(extensionExpectedValuesCollection[1], extensionExpectedValuesCollection[0], extensionExpectedValuesCollection[2]));

                        expectedValueAttributesCount = 0;

                    }

                }
                else if (rangeOn | rangeOnLocked)
                {
                    // In cid and notdeclared range mode, tokens of the nextOutput type are decoded
                    // as raw bytes; any other token is parsed as decimal digits.
                    if (bytesReadType == DialogList.nextOutput)
                    {
                        extensionExpectedValuesCollection[expectedValueAttributesCount++] = DisconnectPartition(dataSourceBytes, bytesRead);
                    }
                    else
                    {
                        extensionExpectedValuesCollection[expectedValueAttributesCount++] = (ushort)Rebuild(dataSourceBytes, bytesRead);
                    }

                    extensionExpectedValuesCollection[expectedValueAttributesCount++] = (ushort)bytesRead;

                    // Three tokens (low, high, target), each with its length, fill six slots, so
                    // the entry uses slots 0, 2 and 4.
                    if (expectedValueAttributesCount == 6)
                    {
                        // Entries from notdeclared ranges are stored with the same range type as
                        // cid ranges.
                        diskToken.SplitPage(extensionExpectedValuesCollection[0], extensionExpectedValuesCollection[2], OutlineAttribute.lastUserData, extensionExpectedValuesCollection[4]);

                        expectedValueAttributesCount = 0;
                    }
                }
            }

            // Sorting and merging are required before CheckDirectory or UpdateToolbar can search
            // the result.
            diskToken.FormatDeployment();

            return diskToken;
        }

        /// <summary>
        /// Reads one whitespace-delimited token from the stream into the buffer and returns its
        /// length. It stops at end of stream, when the buffer is full, or at the first whitespace
        /// after data; that terminating whitespace byte is consumed.
        /// </summary>
        static int RebuildNetwork(Stream containerToken, byte[] lastUserData)
        {
            int dataSourceIndex = 0;

            int readValue = 0;

            bool dataStart = false;

            // A full buffer ends the token even mid-word, leaving the rest in the stream.
            while (dataSourceIndex < lastUserData.Length)
            {
                readValue = containerToken.ReadByte();

                if (readValue == -1)
                {
                    break;
                }

                //32 - space
                //10 - end-of-line(LINE FEED)
                //13 - carriage return
                //9 - horizontal tab
                if (readValue == 32 || readValue == 10 || readValue == 13 || readValue == 9)
                {
                    // Leading whitespace is skipped; whitespace after data ends the token.
                    if (dataStart)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                lastUserData[dataSourceIndex++] = (byte)readValue;

                dataStart = true;
            }

            return dataSourceIndex;
        }

        /// <summary>
        /// Decodes a one- or two-byte big-endian value. For example, bytes 0x01 and 0x02 give 256 +
        /// 2 = 258, and any other length gives 0.
        /// </summary>
        static ushort DisconnectPartition(byte[] containerToken, int lastUserData)
        {
            ushort result = 0;

            
            if (lastUserData == 1)
            {
                result = containerToken[0];
            }
            else if (lastUserData == 2)
            {
                result = (ushort)(256 * containerToken[0] + containerToken[1]);
            }
     
            return result;
        }

        /// <summary>
        /// Parses the first n bytes as an unsigned decimal number, assuming every byte is an ASCII
        /// digit. For example, "123" gives 3*1 + 2*10 + 1*100 = 123, and a length of 0 gives 0.
        /// </summary>
        static int Rebuild(byte[] containerToken, int lastUserData)
        {
            int value = 0;

            int powValue = 1;

            // Works from the last digit backwards, multiplying the place value by ten at each
            // step.
            for (int index = lastUserData - 1; index >= 0; index--)
            {
                value += (containerToken[index] - 48) * powValue;

                powValue *= 10;
            }

            return value;
        }

        /// <summary>
        /// Chooses a predefined map builder by encoding name. It first switches on the name's
        /// length and one character position, then compares the full name before calling the
        /// matching builder.
        /// </summary>
        internal static DiskToken RemoveTreeNode(string containerToken)
        {
            if (containerToken != null)
            {
                int cmapFormat1Length = containerToken.Length;
                // Only names whose full comparison succeeds inside the matching length case return
                // a map; every other path breaks out to the exception below.
                switch (cmapFormat1Length)
                {
                    case 15:
                        switch (containerToken[4])
                        {
                            case 'C':
                                if (containerToken == "Identity-V")
                                {
                                    return SearchDisk();
                                }
                                break;
                            case 'J':
                                if (containerToken == "UniGB-UTF16-V")
                                {
                                    return PrintTemplate();
                                }
                                break;
                            case 'b':
                                if (containerToken == "GB-EUC-UCS2-V")
                                {
                                    return CleanSymbol();
                                }
                                break;
                        }
                        break;
                    case 18:
                        switch (containerToken[7])
                        {
                            case 'J':
                                if (containerToken == "KSCms-UHC-HW-H" || containerToken == "KSCms-UHC-HW-V")
                                {
                                    return ReduceSolution();
                                }
                                break;
                            case 'K':
                                if (containerToken == "KSCpc-EUC-UCS2-V")
                                {
                                    return Resolve();
                                }
                                break;
                        }
                        break;
                    case 12:
                        switch (containerToken[4])
                        {
                            case 'm':
                                if (containerToken == "Add-RKSJ-H")
                                {
                                    return OrderDrive();
                                }
                                break;
                            case 'p':
                                if (containerToken == "Amd-RKSJ-H")
                                {
                                    return OrderSymbol();
                                }
                                break;
                            case 's':
                                if (containerToken == "83pv-RKSJ-H" || containerToken == "90ms-RKSJ-H")
                                {
                                    return BatchBuildSelection();
                                }
                                break;
                            case 'v':
                                if (containerToken == "90pv-RKSJ-H")
                                {
                                    return ExitPane();
                                }
                                break;
                        }
                        break;
                    case 13:
                        switch (containerToken[4])
                        {
                            case 'G':
                                if (containerToken == "GBpc-EUC-H")
                                {
                                    return UnregisterSymbol();
                                }
                                else if (containerToken == "GBpc-EUC-V")
                                {
                                    return CloneTreeNode();
                                }
                                break;
                            case 'K':
                                if (containerToken == "ETenms-B5-H")
                                {
                                    return SplitPath();
                                }
                                break;
                            case 's':
                                if (containerToken == "EUC-UCS2-HW-H")
                                {
                                    return FormatMenu();
                                }
                                break;
                        }
                        break;
                    case 14:
                        switch (containerToken[4])
                        {
                            case 'C':
                                if (containerToken == "ETen-B5C-UCS2-H")
                                {
                                    return AllocateDialog();
                                }
                                break;
                            case 'G':
                                if (containerToken == "ETen-B5-UCS2-H")
                                {
                                    return ProcessMemory();
                                }
                                break;
                            case 'J':
                                if (containerToken == "WP-Symbol-UCS2")
                                {
                                    return PrintTemplate();
                                }
                                else if (containerToken == "UniJIS-UTF16-H")
                                {
                                    return ExitPlugin();
                                }
                                break;
                            case 'K':
                                if (containerToken == "B5pc-H")
                                {
                                    return CloseForm();
                                }
                                break;
                        }
                        break;
                    case 10:
                        switch (containerToken[1])
                        {
                            case 'E':
                                if (containerToken == "Ext-RKSJ-H")
                                {
                                    return ChangeGroup();
                                }
                                else if (containerToken == "Ext-RKSJ-V")
                                {
                                    return SortStream();
                                }
                                break;
                            case 'G':
                                if (containerToken == "GB-EUC-H")
                                {
                                    return RegisterToolbox();
                                }
                                break;
                            case 'K':
                                if (containerToken == "KSC-EUC-H")
                                {
                                    return CloneDeployment();
                                }
                                break;
                        }
                        break;
                    case 8:
                        switch (containerToken[7])
                        {
                            case 'H':
                                if (containerToken == "UniHG-UCS2-H")
                                {
                                    return DeleteActivity();
                                }
                                break;
                            case 'V':
                                if (containerToken == "UniHG-UCS2-V")
                                {
                                    return DeleteActivity();
                                }
                                break;
                        }
                        break;
                    case 16:
                        if (containerToken == "UniGB-UTF16-H")
                        {
                            return CopyDisk();
                        }
                        break;
                    case 11:
                        if (containerToken == "UniGB-UCS2-H")
                        {
                            return RegisterToolbox();
                        }
                        break;
                    case 17:
                        if (containerToken == "UniKS-UTF16-UTF16-H")
                        {
                            return GenerateTextFile();
                        }
                        break;

                }
            }

            // Null and unmatched names both end here with NotSupportedException, so this method
            // never returns null.
            throw new NotSupportedException("Encoding " + containerToken + " is not supported.");
        }
    }
}
