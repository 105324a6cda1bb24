/*
 * Builds and queries a character-code map for a PDF font: a list of code-space ranges that says
 * how many bytes form one code, and a sorted list of intervals that map codes to target values. A
 * map is made either as a full 0–65535 map by OrderOptions, by parsing a content stream in
 * ListFile, or by name through ResolveTeltanex. Intervals are first added with ShowStore or
 * DisconnectView, then DisconnectClient must run to sort and join them before NavigateMemory or
 * IncreaseControl binary-search them. The dataPosition list is shared state: intervals of table
 * kind hold an offset into it rather than a direct value. When a code is not found, both lookups
 * fall back to the parent set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
  //class represents character set in PDF font object.
    internal partial class ReferenceSet
    {
        //name of the character set.
        private string reasonSet;
        //represent parent reference set
      private ReferenceSet wrapperSet;
        // a boolean value that indicates that character code for this glyph will be an index, otherwise character code will be a value
        private bool queryID;
        //code space ranges.
      private List<BitmapDesigner> containerHeader;
        //a list of intervals that describes character codes mapping.
      private List<BuilderConverter> valuesSet;
        //a extracted list of character codes. 
        //if character codes build from intervals have holes then actual character codes values can be obtained from this set.
        //if character codes build from intervals have not holes then this set is null.
      private List<ushort> dataPosition;
        //default constructor.
        internal ReferenceSet()
        {
          // All three lists are created here and never reassigned in this class, so the list
          // properties always return a usable, initially empty list.
          containerHeader = new List<BitmapDesigner>();
            valuesSet = new List<BuilderConverter>();
            dataPosition = new List<ushort>();
        }
        //name of the character set.
        internal string IncreaseStream
        {
            get
            {
                return reasonSet;
            }
            set
            {
                reasonSet = value;
            }
        }
        //represents a parent character set.
        internal ReferenceSet ProcessResource
        {
            get
            {
                // The parent set is only consulted after a lookup in this set's own intervals
                // fails; a null parent ends the chain.
                return wrapperSet;
            }
            set
            {
                wrapperSet = value;
            }
        }
        //indicates that character code for this glyph will be an index, otherwise character code will be a value
        internal bool DetachPane
        {
            get
            {
                // ListFile always sets this to true; OrderOptions copies its own flag into it.
                return queryID;
            }
            set
            {
                queryID = value;
            }
        }
        //retrives the list of code space ranges.
        internal List<BitmapDesigner> ReplaceEmulator
        {
          // Each entry pairs a byte length with a low and high code; ExtractConfig reads these
          // entries to decide where one code ends in a byte stream.
          get { return containerHeader; }
        }
        //retrives the list of intervals that describes character codes mapping.
        internal List<BuilderConverter> ReplaceMenuItem
        {
            get
            {
                return valuesSet;
            }
        }
        //retrives the extracted list of character codes.
        internal List<ushort> PublishDatabase
        {
            get
            {
                // Intervals of the queryID kind store an offset into this list, and their values
                // are read from it at lookup time. For the containerHeader kind, IncreaseControl
                // reads a count followed by that many values.
                return dataPosition;
            }
        }
        //extract character code value.
        private bool SaveTreeNode(ushort reasonSet)
        {
            // The cap of 65536 entries keeps every index into the list small enough for the ushort
            // offset that DisconnectClient stores on an interval; at the cap the value is refused
            // and false is returned.
            if (dataPosition.Count >= 65536)
            {
                return false;
            }
            dataPosition.Add(reasonSet);
            return true;
        }
        //add continuous interval in to the charater code set.
        internal void ShowStore(ushort reasonSet, ushort wrapperSet, StubSet queryID, ushort containerHeader)
        {
            // A reversed range (start above end) is dropped without error.
            if (reasonSet > wrapperSet)
            {
                return;
            }
            // A span over 16383 is split recursively. For 0 to 65535, the first call covers 0 to
            // 16383 with offset unchanged, and the second starts at 16383 with the offset raised
            // by 16383, recursing until each piece spans at most 16383.
            if (wrapperSet - reasonSet > 16383)
            {
                ShowStore(reasonSet, (ushort)(reasonSet + 16383), queryID, containerHeader);
                ShowStore((ushort)(reasonSet + 16383), wrapperSet, queryID, (ushort)(containerHeader + 16383));
                return;
            }
            // The interval is stored as its start code, its span (end minus start), its kind and
            // its target offset; the end code is not stored directly.
            BuilderConverter valuesInfo = new BuilderConverter();
            valuesInfo.SearchQueue = reasonSet;
            valuesInfo.InsertOutline = (ushort)(wrapperSet - reasonSet);
            valuesInfo.ProcessResource = queryID;
            valuesInfo.DetachPane = containerHeader;
            valuesSet.Add(valuesInfo);
        }
        //add character code into character code set.
        internal void DisconnectView(ushort reasonSet, ushort wrapperSet, ushort queryID)
        {
            ushort TmpchStart = reasonSet;
            ushort TmpchEnd = wrapperSet;
            // A range of width zero is stored as the single-code kind, and any wider range as the
            // range kind.
            StubSet TmpcodesType = (wrapperSet - reasonSet == 0) ? StubSet.reasonSet : StubSet.wrapperSet;
            ShowStore(TmpchStart, TmpchEnd, TmpcodesType, queryID);
        }
        //is used to sort char conde interval and mix intervals if some time is possible. pack intervals if period of CID is too long.
        internal void DisconnectClient()
        {
            // An empty or one-entry list needs neither sorting nor joining.
            if (valuesSet.Count <= 1)
            {
                return;
            }
            // The binary searches in NavigateMemory and IncreaseControl depend on the intervals
            // being in order of start code after this sort.
            valuesSet.Sort(BuilderConverter.ReplaceEmulator);
            // valuesIndex is the last kept or joined interval, and currentIndex scans the rest;
            // joined results are written forward in place.
            int valuesIndex = 0;
            int currentIndex = 1;
            BuilderConverter currentInterval = valuesSet[currentIndex];
            while (currentIndex < valuesSet.Count)
            {
                // currentInterval is read once, from index 1, before the loop; if it is of the
                // containerHeader kind, each entry is copied forward without any joining.
                if (currentInterval.ProcessResource == StubSet.containerHeader)
                {
                    valuesSet[++valuesIndex] = valuesSet[currentIndex];
                }
                else
                {
                    // Joining is only tried when the next interval starts exactly one code after
                    // the kept interval's last code, with IncreaseStream used as that last code.
                    if (valuesSet[valuesIndex].IncreaseStream + 1 == valuesSet[currentIndex].SearchQueue)
                    {
                        // This checks that the targets also continue. For example, kept 0x20..0x22
                        // with offset 5 and next starting at 0x23 with offset 8: 2 + 5 + 1 = 8, so
                        // the targets run on without a gap.
                        if ((valuesSet[valuesIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue) + valuesSet[valuesIndex].DetachPane + 1 == valuesSet[currentIndex].DetachPane)
                        {
                            // A single or range interval followed by a continuing interval becomes
                            // one range interval.
                            if (valuesSet[valuesIndex].ProcessResource == StubSet.reasonSet || valuesSet[valuesIndex].ProcessResource == StubSet.wrapperSet)
                            {
                                // The joined span must stay within 16383, the same limit ShowStore
                                // keeps; otherwise the next interval is kept separately.
                                if ((valuesSet[currentIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue) <= 16383)
                                {
                                    valuesSet[valuesIndex].ProcessResource = StubSet.wrapperSet;
                                    valuesSet[valuesIndex].InsertOutline = (ushort)(valuesSet[currentIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue);
                                }
                                else
                                {
                                    valuesSet[++valuesIndex] = valuesSet[currentIndex];
                                }
                            }

                            else if (valuesSet[valuesIndex].ProcessResource == StubSet.queryID && valuesSet[currentIndex].ProcessResource == StubSet.reasonSet)
                            {
                                // A table interval can take in a following single code by
                                // appending that code's target to dataPosition, provided the total
                                // span stays within 16383.
                                if ((valuesSet[currentIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue) <= 16383)
                                {
                                    // If dataPosition is full, the single code is kept as its own
                                    // interval instead.
                                    if (SaveTreeNode(valuesSet[currentIndex].DetachPane))
                                    {
                                        valuesSet[valuesIndex].InsertOutline = (ushort)(valuesSet[currentIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue);
                                    }
                                    else
                                    {
                                        valuesSet[++valuesIndex] = valuesSet[currentIndex];
                                    }
                                }
                                else
                                {
                                    valuesSet[++valuesIndex] = valuesSet[currentIndex];
                                }
                            }
                            else if (valuesSet[valuesIndex].ProcessResource == StubSet.queryID && valuesSet[currentIndex].ProcessResource == StubSet.wrapperSet)
                            {
                                valuesSet[++valuesIndex] = valuesSet[currentIndex];
                            }
                            else
                            {
                                valuesSet[++valuesIndex] = valuesSet[currentIndex];
                            }
                        }
                        else
                        {
                            // If the targets do not continue, two adjacent single codes can still
                            // be joined into a table interval whose targets are listed in
                            // dataPosition.
                            if (valuesSet[valuesIndex].ProcessResource == StubSet.reasonSet && valuesSet[currentIndex].ProcessResource == StubSet.reasonSet)
                            {
                                // Both targets must be appended; if either append is refused, the
                                // next interval is kept on its own.
                                if (!(SaveTreeNode(valuesSet[valuesIndex].DetachPane) && SaveTreeNode(valuesSet[currentIndex].DetachPane)))
                                {
                                    valuesSet[++valuesIndex] = valuesSet[currentIndex];
                                }
                                else
                                {
                                    // For example, codes 0x41 mapping to 7 and 0x42 mapping to 3
                                    // push 7 and 3 and become one table interval 0x41..0x42. A
                                    // later lookup of 0x42 reads dataPosition at the offset plus
                                    // 1, which gives 3.
                                    valuesSet[valuesIndex].ProcessResource = StubSet.queryID;
                                    valuesSet[valuesIndex].InsertOutline = (ushort)(valuesSet[currentIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue);
                                    // After the two appends, Count minus 2 is the index of the
                                    // first of the two stored targets.
                                    valuesSet[valuesIndex].DetachPane = (ushort)(dataPosition.Count - 2);
                                }
                            }
                            else if (valuesSet[valuesIndex].ProcessResource == StubSet.queryID && valuesSet[currentIndex].ProcessResource == StubSet.reasonSet)
                            {
                                // The same append rule used for continuing targets also applies
                                // when the targets do not continue.
                                if ((valuesSet[currentIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue) <= 16383)
                                {
                                    if (SaveTreeNode(valuesSet[currentIndex].DetachPane))
                                    {
                                        valuesSet[valuesIndex].InsertOutline = (ushort)(valuesSet[currentIndex].IncreaseStream - valuesSet[valuesIndex].SearchQueue);
                                    }
                                    else
                                    {
                                        valuesSet[++valuesIndex] = valuesSet[currentIndex];
                                    }
                                }
                                else
                                {
                                    valuesSet[++valuesIndex] = valuesSet[currentIndex];
                                }
                            }
                            else
                            {
                                valuesSet[++valuesIndex] = valuesSet[currentIndex];
                            }
                        }
                    }
                    else
                    {
                        // Intervals that are not adjacent are always kept as separate entries.
                        valuesSet[++valuesIndex] = valuesSet[currentIndex];
                    }
                }
                currentIndex++;
            }
        }
        //extract complete code from the stream.
        internal int ExtractConfig(byte[] reasonSet, int wrapperSet, out int queryID)
        {
            int valuesCode = 0;
            // At most four bytes are read, and fewer near the end of the array.
            int valuesCount = Math.Min(reasonSet.Length - wrapperSet, 4);
            for (int codeByte = 0; codeByte < valuesCount; codeByte++)
            {
                // Bytes are read big-endian one at a time. After each byte, the partial code is
                // tested against every code-space range of that byte length, so the shortest
                // matching length wins.
                valuesCode = (valuesCode << 8) | reasonSet[wrapperSet + codeByte];
                for (int i = 0; i < containerHeader.Count; i++)
                {
                    // Only ranges whose byte length equals the number of bytes read so far can
                    // match.
                    if (containerHeader[i].CloneStore == (codeByte + 1))
                    {
                        if (valuesCode >= containerHeader[i].SearchQueue)
                        {
                            if (valuesCode <= containerHeader[i].InsertOutline)
                            {
                                // On a match, queryID reports how many bytes were used. For
                                // example, bytes 0x01 0x23 with only a two-byte range
                                // 0x0000..0xFFFF give no match after one byte, then 0x0123 = 291
                                // with queryID = 2.
                                queryID = codeByte + 1;
                                return valuesCode;    //exit
                            }
                        }
                    }
                }
            }
            // When nothing matches, the result is code 0 with a length of 1, so a caller that
            // advances by queryID still moves forward one byte.
            queryID = 1;
            //failed to exstract
            return 0;
        }
        //search char code index in the char code set.
        internal int NavigateMemory(int reasonSet)
        {
            int arrayPosition = 0, i = 0;
            // The search runs over the sorted intervals, narrowing by start code and by
            // IncreaseStream as each interval's last code.
            int containerHeader = valuesSet.Count - 1;
            while (arrayPosition <= containerHeader)
            {
                i = (arrayPosition + containerHeader) >> 1;

                if (reasonSet < valuesSet[i].SearchQueue)
                {
                    containerHeader = i - 1;
                }
                else if (reasonSet > valuesSet[i].IncreaseStream)
                {
                    arrayPosition = i + 1;
                }
                else
                {
                    // pos is the code's distance from the interval start plus the interval's
                    // offset. For example, start 32 with offset 1 and code 65 gives 65 - 32 + 1 =
                    // 34.
                    int pos = reasonSet - valuesSet[i].SearchQueue + valuesSet[i].DetachPane;

                    // For a table interval, pos is an index into dataPosition, and the stored
                    // value is returned instead.
                    if (valuesSet[i].ProcessResource == StubSet.queryID)
                    {
                        // Single and range intervals return pos itself as the mapped value.
                        return dataPosition[pos];
                    }
                    else if (valuesSet[i].ProcessResource == StubSet.containerHeader)
                    {
                        //skipped glyphs
                        return -1;

                    }
                    else
                    {
                        return pos;
                    }
                }
            }

            // A code outside every interval is looked up in the parent set; without a parent the
            // result is -1.
            if (wrapperSet != null)
            {
                return wrapperSet.NavigateMemory(reasonSet);
            }
            return -1;
        }

        internal int IncreaseControl(int reasonSet, int[] wrapperSet)
        {
            int arrayPosition = 0, i = 0;
            int containerHeader = valuesSet.Count - 1;
            while (arrayPosition <= containerHeader)
            {
                i = (arrayPosition + containerHeader) >> 1;

                if (reasonSet < valuesSet[i].SearchQueue)
                {
                    containerHeader = i - 1;
                }
                else if (reasonSet > valuesSet[i].IncreaseStream)
                {
                    arrayPosition = i + 1;
                }
                else
                {
                    int pos = reasonSet - valuesSet[i].SearchQueue + valuesSet[i].DetachPane;

                    if (valuesSet[i].ProcessResource == StubSet.queryID)
                    {
                        wrapperSet[0] = dataPosition[pos];
                        return 1;
                    }
                    else if (valuesSet[i].ProcessResource == StubSet.containerHeader)
                    {
                        // For the containerHeader kind, the offset points to a count in
                        // dataPosition, followed by that many values. All of them are copied into
                        // wrapperSet, so the caller's array must be large enough for that count.
                        int dstArrayPosition = valuesSet[i].DetachPane;
                        for (int j = 0; j < dataPosition[dstArrayPosition]; j++)
                        {
                            wrapperSet[j] = dataPosition[dstArrayPosition + j + 1];
                        }

                        // The count read from dataPosition is returned as the number of values
                        // written.
                        return dataPosition[dstArrayPosition];
                    }
                    else
                    {
                        // Every other kind writes exactly one value and returns 1; a code found
                        // nowhere returns 0, and the parent is tried first.
                        wrapperSet[0] = pos;
                        return 1;
                    }
                }
            }

            // this.wrapperSet is the parent field; the bare wrapperSet here is the output array
            // parameter.
            if (this.wrapperSet != null)
            {
                return this.wrapperSet.IncreaseControl(reasonSet, wrapperSet);
            }

            return 0;
        }

        internal static ReferenceSet OrderOptions(bool reasonSet, int wrapperSet)
        {
            ReferenceSet charSet = new ReferenceSet();
            // The name is one fixed prefix joined to one of two suffixes, chosen by the flag.
            charSet.IncreaseStream = (ProcessAttribute.JoinLine(541698) + (reasonSet ? ProcessAttribute.JoinLine(31690) : ProcessAttribute.JoinLine(160480)));
            charSet.DetachPane = reasonSet;
            // A single code-space range covering 0 to 65535 is added, with the byte length in the
            // position where ListFile passes a token's length.
            charSet.ReplaceEmulator.Add(new BitmapDesigner((ushort)wrapperSet, 0, 65535));
            // The whole 0–65535 range maps to itself with offset 0, so each code maps to its own
            // value; ShowStore splits it into pieces of at most 16383.
            charSet.DisconnectView(0, 65535, 0);
            // Sorting and joining puts the split pieces in order for the binary searches.
            charSet.DisconnectClient();
            return charSet;
        }

        internal static ReferenceSet ListFile(PdfCosStream reasonSet)
        {
            ReferenceSet charSet = new ReferenceSet();
            charSet.DetachPane = true;

            // Each token is read into this 16384-byte buffer, and only the length returned by the
            // reader is used from it.
            byte[] genericBytes = new byte[16384];

            bool charModeOn = false;
            bool rangeModeOn = false;
            bool codeSpaceModeOn = false;

            // The as cast yields null if the decoded stream is of another type, and that null is
            // passed on to the token reader.
            PdfBlockStream blockStream = reasonSet.DecodedStream as PdfBlockStream;

            bool markerOn = false;
            int tokenLength = 0;
            int valuesIndex = 0;

            ushort[] values = new ushort[128];
            TemplateEventArgs tokenReader = new TemplateEventArgs(blockStream);
            EmulatorLoader tokenType = EmulatorLoader.parentCaption;
            while (!markerOn)
            {
                tokenLength = tokenReader.ReplaceMenuItem(genericBytes, out tokenType);
                // A negative length or the parentCaption token type ends parsing.
                if (tokenLength < 0 || tokenType == EmulatorLoader.parentCaption)
                {
                    markerOn = true;
                    break;
                }
                // Tokens are compared as trimmed UTF-8 text against fixed marker strings. Each
                // marker switches one mode on or off and resets the value counter when a mode
                // starts.
                string token = Encoding.UTF8.GetString(genericBytes, 0, tokenLength).Trim();
                if (token == ProcessAttribute.JoinLine(541717))
                {
                    codeSpaceModeOn = true;
                    valuesIndex = 0;
                }
                else if (token == ProcessAttribute.JoinLine(541756))
                {
                    codeSpaceModeOn = false;
                }
                else if (token == ProcessAttribute.JoinLine(541791))
                {
                    charModeOn = true;
                    valuesIndex = 0;
                }
                else if (token == ProcessAttribute.JoinLine(541816))
                {
                    rangeModeOn = true;
                    valuesIndex = 0;
                }
                else if (token == ProcessAttribute.JoinLine(541843))
                {
                    charModeOn = false;
                }
                else if (token == ProcessAttribute.JoinLine(541864))
                {
                    rangeModeOn = false;
                }
                else if (codeSpaceModeOn)
                {
                    // In code-space mode each token adds its numeric value and its byte length, so
                    // two tokens fill four slots.
                    values[valuesIndex++] = FormatDisk(genericBytes, tokenLength);
                    values[valuesIndex++] = (ushort)tokenLength;
                    if (valuesIndex == 4)
                    {
                        // The range is built from the low bound's length, the low bound and the
                        // high bound; the high bound's length is ignored.
                        charSet.ReplaceEmulator.Add(new BitmapDesigner(values[1], values[0], values[2]));
                        valuesIndex = 0;
                    }
                }
                else if (charModeOn || rangeModeOn)
                {
                    // Tokens of the managerSet type are decoded as raw bytes by FormatDisk, and
                    // all other tokens as decimal digits by ListClient.
                    if (tokenType == EmulatorLoader.managerSet)
                    {
                        values[valuesIndex++] = FormatDisk(genericBytes, tokenLength);
                    }
                    else
                    {
                        values[valuesIndex++] = (ushort)ListClient(genericBytes, tokenLength);
                    }
                    values[valuesIndex++] = (ushort)tokenLength;
                    if (valuesIndex == 4)
                    {
                        // In single mode, two tokens (a code and its target) form a zero-width
                        // interval of the single kind.
                        if (charModeOn)
                        {
                            charSet.ShowStore(values[0], values[0], StubSet.reasonSet, values[2]);
                            valuesIndex = 0;
                        }
                        else if (!rangeModeOn)
                        {
                            valuesIndex = 0;
                        }
                    }
                    // In range mode, three tokens (start, end and target) fill six slots and form
                    // one range interval.
                    if (valuesIndex == 6)
                    {
                        if (rangeModeOn)
                        {
                            charSet.ShowStore(values[0], values[2], StubSet.wrapperSet, values[4]);
                        }
                        valuesIndex = 0;
                    }
                }
            }

            // Intervals are sorted and joined only once, after the whole stream has been read.
            charSet.DisconnectClient();
            return charSet;

        }

        private static int ResolveConfig(Stream reasonSet, byte[] wrapperSet)
        {
            // Leading spaces, tabs and line breaks are skipped, and the first whitespace after any
            // content ends the token. The end of the stream or a full buffer also ends it, and the
            // returned value is the number of bytes stored.
            int valueIndex = 0;
            int data;
            bool valueOn = false;
            while (valueIndex < wrapperSet.Length)
            {
                data = reasonSet.ReadByte();
                if (data == -1)
                {
                    break;
                }
                if (data == ' ' || data == '\n' || data == '\r' || data == '\t')
                {
                    if (valueOn)
                    {
                        break;
                    }
                    continue;
                }
                wrapperSet[valueIndex++] = (byte)data;
                valueOn = true;
            }
            return valueIndex;
        }

        private static ushort FormatDisk(byte[] reasonSet, int wrapperSet)
        {
            ushort n = 0;
            // One byte is taken as is and two bytes as big-endian, so {0x12, 0x34} gives 4660. Any
            // other length gives 0.
            if (wrapperSet == 1)
            {
                n = reasonSet[0];
            }
            else if (wrapperSet == 2)
            {
                n = (ushort)((reasonSet[0] << 8) | reasonSet[1]);
            }

            return n;
        }

        private static int ListClient(byte[] reasonSet, int wrapperSet)
        {
            int singleValue = 0;
            int pow10 = 1;
            // Digits are read from last to first, each multiplied by a growing power of ten.
            for (int i = wrapperSet - 1; i >= 0; i--)
            {
                // Subtracting 48 turns an ASCII digit into its value, so "123" gives 3 + 20 + 100
                // = 123. Non-digit bytes are not rejected.
                singleValue += (reasonSet[i] - 48) * pow10;
                pow10 *= 10;
            }
            return singleValue;
        }

        internal static ReferenceSet ResolveTeltanex(string reasonSet)
        {
            if (reasonSet != null)
            {
                // The name's length, and then one character at a fixed index, narrow the choice
                // before any full string comparison; a name that passes both checks but differs
                // still falls through.
                switch (reasonSet.Length)
                {
                    case 15:
                        switch (reasonSet[4])
                        {
                            case 'b':
                                if (reasonSet == ProcessAttribute.JoinLine(541630))
                                    return ProcessDockingPane();
                                break;
                            case 'C':
                                if (reasonSet == ProcessAttribute.JoinLine(541920))
                                    return PrintMenu();
                                break;
                            case 'J':
                                if (reasonSet == ProcessAttribute.JoinLine(71187))
                                    return ExtractOptions();
                                break;
                        }
                        break;
                    case 18:
                        switch (reasonSet[7])
                        {
                            case 'J':
                                // Two different names here return the same factory's result, as
                                // several other cases do.
                                if (reasonSet == ProcessAttribute.JoinLine(541661) || reasonSet == ProcessAttribute.JoinLine(541951))
                                    return DeleteMenu();
                                break;
                            case 'K':
                                if (reasonSet == ProcessAttribute.JoinLine(541988))
                                    return GeneratePackage();
                                break;
                        }
                        break;
                    case 12:
                        switch (reasonSet[4])
                        {
                            case 'v':
                                if (reasonSet == ProcessAttribute.JoinLine(542025))
                                    return AddVector();
                                break;
                            case 's':
                                if (reasonSet == ProcessAttribute.JoinLine(542050) || reasonSet == ProcessAttribute.JoinLine(542075))
                                    return FormatOutline();
                                break;
                            case 'p':
                                if (reasonSet == ProcessAttribute.JoinLine(542100))
                                    return DeployBuilder();
                                break;
                            case 'm':
                                if (reasonSet == ProcessAttribute.JoinLine(542125))
                                    return GenerateResource();
                                break;
                        }
                        break;
                    case 13:
                        switch (reasonSet[4])
                        {
                            case 's':
                                if (reasonSet == ProcessAttribute.JoinLine(542150))
                                    return RegisterMethod();
                                break;
                            case 'G':
                                if (reasonSet == ProcessAttribute.JoinLine(71274))
                                    return InsertBookmark();
                                if (reasonSet == ProcessAttribute.JoinLine(542177))
                                    return ClearTemplate();
                                break;
                            case 'K':
                                if (reasonSet == ProcessAttribute.JoinLine(71218))
                                    return BatchBuildMemory();
                                break;
                        }
                        break;
                    case 14:
                        switch (reasonSet[4])
                        {
                            case 'C':
                                if (reasonSet == ProcessAttribute.JoinLine(71245))
                                    return NavigateView();
                                break;
                            case 'G':
                                if (reasonSet == ProcessAttribute.JoinLine(542204))
                                    return AttachPage();
                                break;
                            case 'J':
                                if (reasonSet == ProcessAttribute.JoinLine(71158))
                                    return ExtractOptions();
                                if (reasonSet == ProcessAttribute.JoinLine(542233))
                                    return QuoteWindow();
                                break;
                            case 'K':
                                if (reasonSet == ProcessAttribute.JoinLine(542262))
                                    return InsertConnection();
                                break;
                        }
                        break;
                    case 10:
                        switch (reasonSet[1])
                        {
                            case 'G':
                                if (reasonSet == ProcessAttribute.JoinLine(542291))
                                    return CloneClient();
                                break;
                            case 'E':
                                if (reasonSet == ProcessAttribute.JoinLine(542312))
                                    return ShowDockingPane();
                                if (reasonSet == ProcessAttribute.JoinLine(542333))
                                    return DisposeFile();
                                break;
                            case 'K':
                                if (reasonSet == ProcessAttribute.JoinLine(542354))
                                    return FindFunction();
                                break;
                        }
                        break;
                    case 8:
                        switch (reasonSet[7])
                        {
                            case 'H':
                                if (reasonSet == ProcessAttribute.JoinLine(542398))
                                    return LoadPartition();
                                break;
                            case 'V':
                                if (reasonSet == ProcessAttribute.JoinLine(542415))
                                    return LoadPartition();
                                break;
                        }
                        break;
                    case 16:
                        if (reasonSet == ProcessAttribute.JoinLine(541887))
                            return CleanDialog();
                        break;
                    case 11:
                        if (reasonSet == ProcessAttribute.JoinLine(542375))
                            return CloneClient();
                        break;
                    case 17:
                        if (reasonSet == ProcessAttribute.JoinLine(542432))
                            return FreeDatabase();
                        break;
                }
            }
            // A null name, or any name that matches no case, throws NotSupportedException with the
            // name placed between two fixed strings.
            throw new NotSupportedException(ProcessAttribute.JoinLine(542467) + reasonSet + ProcessAttribute.JoinLine(542486));
        }
    }
}
