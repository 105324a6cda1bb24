/*
 * Maps multi-byte character codes read from a PDF stream to integer values, and can fall back to a
 * parent map. SortPartition (by parsing) or FreeClient (by generating an identity map) fills two
 * lists: code ranges that tell how many bytes a code takes, and value ranges that tie a run of
 * codes to a base value, a value table or a count-prefixed list. RegisterFile must run after
 * ranges are added and before lookups, because it sorts and merges the value ranges, and the
 * binary searches in JoinSelection and ToggleDomain depend on that order. ReduceAspect splits a
 * code off a byte array, and the lookups turn that code into one value or a list of values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Mono
{
    internal partial class EmulatorSettings
    {
        /// <summary>
        /// Name of the map; FreeClient builds it from library strings.
        /// </summary>
        private string rootManager;

        /// <summary>
        /// Parent map. JoinSelection and ToggleDomain consult it when no local value range holds
        /// the code, and the chain ends at null.
        /// </summary>
        private EmulatorSettings fontHeader;

        /// <summary>
        /// Set to true for every parsed map, and to the isAlternate argument for generated ones.
        /// </summary>
        private bool fontList;

        /// <summary>
        /// Code ranges, each with a byte length and an inclusive low and high value. ReduceAspect
        /// uses them to decide how many bytes form one code.
        /// </summary>
        private List<PluginSerializer> lastHandler;

        /// <summary>
        /// Value ranges. Each keeps its first code, its span (last code minus first code), a kind,
        /// and either a base value or a table index.
        /// </summary>
        private List<DatabaseSettings> colorSet;

        /// <summary>
        /// Shared value table. Table-backed ranges index it with one entry per code, and
        /// count-prefixed ranges store a count followed by that many values. SelectMenu caps it at
        /// 65536 entries, so every index fits the ushort fields that point into it.
        /// </summary>
        private List<ushort> activeTimer;

        /// <summary>
        /// All three lists start empty, so a lookup on a fresh map finds nothing locally and goes
        /// to the parent.
        /// </summary>
        internal EmulatorSettings()
        {
            lastHandler = new List<PluginSerializer>();
            colorSet = new List<DatabaseSettings>();
            activeTimer = new List<ushort>();
        }

        internal string FindDevice
        {
            get
            {
                return rootManager;
            }

            set
            {
                rootManager = value;
            }
        }

        /// <summary>
        /// Settable, so callers can chain maps for fallback lookups.
        /// </summary>
        internal EmulatorSettings TestActivator
        {
            get
            {
                return fontHeader;
            }

            set
            {
                fontHeader = value;
            }
        }

        internal bool ToggleContext
        {
            get
            {
                return fontList;
            }

            set
            {
                fontList = value;
            }
        }

        /// <summary>
        /// Returns the live list, so FreeClient and SortPartition add code ranges to it directly.
        /// </summary>
        internal List<PluginSerializer> SelectPage
        {
            get
            {
                return lastHandler;
            }
        }

        internal List<DatabaseSettings> QuoteMenu
        {
            get
            {
                return colorSet;
            }
        }

        /// <summary>
        /// The live value table, including the entries appended during merging.
        /// </summary>
        internal List<ushort> Find
        {
            get
            {
                return activeTimer;
            }
        }

        /// <summary>
        /// Appends a value to the shared table, or returns false once the table holds 65536
        /// entries. Merge steps in RegisterFile treat false as "do not merge".
        /// </summary>
        private bool SelectMenu(ushort value)
        {
            if (activeTimer.Count >= 65536)
                return false;
            activeTimer.Add(value);
            return true;
        }

        /// <summary>
        /// Adds a value range over start..end inclusive whose first code maps to baseValue, and
        /// cuts spans above 0x3fff into pieces. Example: 0..0x5000 with base 0 becomes 0..0x3fff
        /// with base 0 and 0x3fff..0x5000 with base 0x3fff, so each piece still gives code minus
        /// start plus base, as the whole range would. A reversed range adds nothing.
        /// </summary>
        internal void CopyEmulator(ushort start, ushort end, TemplateTree type, ushort baseValue)
        {
            if (start > end)
                return;
            if (end - start > 0x3fff)
            {
                // Because end - start exceeds 0x3fff and end is at most 0xffff, start + 0x3fff
                // stays below end and the cast cannot wrap. The second call starts from that code
                // and shifts the base by the same amount.
                CopyEmulator(start, (ushort)(start + 0x3fff), type, baseValue);
                CopyEmulator((ushort)(start + 0x3fff), end, type, (ushort)(baseValue + 0x3fff));
                return;
            }
            var p = new DatabaseSettings();
            p.UnregisterIcon = start;
            // This stores the span, not the count, so a single code stores 0.
            p.GenerateMenuItem = (ushort)(end - start);
            p.TestActivator = type;
            p.ToggleContext = baseValue;
            colorSet.Add(p);
        }

        /// <summary>
        /// Chooses the kind from the width: a single code gets rootManager, and any wider or
        /// reversed range gets fontHeader. CopyEmulator then discards a reversed range.
        /// </summary>
        internal void PrintAssistant(ushort start, ushort end, ushort baseValue)
        {
            CopyEmulator(start, end, end - start == 0 ? TemplateTree.rootManager : TemplateTree.fontHeader, baseValue);
        }

        /// <summary>
        /// Sorts the value ranges with DatabaseSettings.SelectPage and compacts them in place. Here
        /// m indexes the last kept entry, and each later entry is either merged into it or copied
        /// to slot m + 1.
        /// </summary>
        internal void RegisterFile()
        {
            // Zero or one entry needs neither sorting nor merging.
            if (colorSet.Count <= 1)
                return;
            colorSet.Sort(DatabaseSettings.SelectPage);

            int m = 0;
            int i = 1;
            while (i < colorSet.Count)
            {
                DatabaseSettings pi = colorSet[i];
                // Count-prefixed entries are never merged.
                if (pi.TestActivator == TemplateTree.lastHandler)
                {
                    colorSet[++m] = colorSet[i];
                }
                else if (colorSet[m].FindDevice + 1 != colorSet[i].UnregisterIcon)
                {
                    // The codes are not adjacent, so this entry stays separate.
                    colorSet[++m] = colorSet[i];
                }
                else if (colorSet[m].FindDevice - colorSet[m].UnregisterIcon + colorSet[m].ToggleContext + 1 == colorSet[i].ToggleContext)
                {
                    // Here the codes are adjacent and the values continue: the kept entry's last
                    // value plus one equals the new entry's base. Example: 10..10 base 5 of kind
                    // 0, then 11..11 base 6, gives 10 - 10 + 5 + 1 = 6, so the two become one
                    // fontHeader range 10..11 base 5, provided the whole span stays within 0x3fff.
                    if ((colorSet[m].TestActivator == 0 || colorSet[m].TestActivator == TemplateTree.fontHeader) &&
                        colorSet[i].FindDevice - colorSet[m].UnregisterIcon <= 0x3fff)
                    {
                        colorSet[m].TestActivator = TemplateTree.fontHeader;
                        colorSet[m].GenerateMenuItem = (ushort)(colorSet[i].FindDevice - colorSet[m].UnregisterIcon);
                    }
                    else if (colorSet[m].TestActivator == TemplateTree.fontList &&
                        colorSet[i].TestActivator == 0 &&
                        colorSet[i].FindDevice - colorSet[m].UnregisterIcon <= 0x3fff &&
                        SelectMenu(colorSet[i].ToggleContext))
                    {
                        // A table-backed kept entry instead takes the new entry's base as one more
                        // table slot. This needs the new entry to have kind 0, the span to fit,
                        // and the table to accept the value.
                        colorSet[m].GenerateMenuItem = (ushort)(colorSet[i].FindDevice - colorSet[m].UnregisterIcon);
                    }
                    else
                    {
                        colorSet[++m] = colorSet[i];
                    }
                }
                else
                {
                    // Adjacent codes whose values do not continue. Two kind-0 entries become one
                    // table-backed range. Example: 10..10 base 5, then 11..11 base 9, pushes 5 and
                    // 9, sets the span to 1 and points the index at the 5, so code 11 later reads
                    // 9.
                    if (colorSet[m].TestActivator == 0 && colorSet[i].TestActivator == 0)
                    {
                        if (SelectMenu(colorSet[m].ToggleContext) && SelectMenu(colorSet[i].ToggleContext))
                        {
                            colorSet[m].TestActivator = TemplateTree.fontList;
                            colorSet[m].GenerateMenuItem = (ushort)(colorSet[i].FindDevice - colorSet[m].UnregisterIcon);
                            // Count - 2 is the index of the first of the two values just pushed.
                            colorSet[m].ToggleContext = (ushort)(activeTimer.Count - 2);
                        }
                        else
                        {
                            // The table refused a value, so the entries stay apart.
                            colorSet[++m] = colorSet[i];
                        }
                    }
                    else if (colorSet[m].TestActivator == TemplateTree.fontList &&
                        colorSet[i].TestActivator == 0 &&
                        colorSet[i].FindDevice - colorSet[m].UnregisterIcon <= 0x3fff &&
                        SelectMenu(colorSet[i].ToggleContext))
                    {
                        // Same extension of a table-backed range as in the continuing-values case
                        // above.
                        colorSet[m].GenerateMenuItem = (ushort)(colorSet[i].FindDevice - colorSet[m].UnregisterIcon);
                    }
                    else
                    {
                        colorSet[++m] = colorSet[i];
                    }
                }

                i++;
            }
            // Drops the tail slots left by compaction; every entry past m has already been copied
            // or merged.
            colorSet.RemoveRange(m + 1, colorSet.Count - m - 1);
        }

        /// <summary>
        /// Reads a big-endian code of 1 to 4 bytes starting at offset. After each byte it checks
        /// every code range of that byte count, and the first range containing the value so far
        /// fixes the length. Example: bytes 0x81 0x40, with a 2-byte range 0x8140..0x9ffc and no
        /// 1-byte range holding 0x81, return 0x8140 with codeLength 2. If nothing matches, 0 is
        /// returned with codeLength 1.
        /// </summary>
        internal int ReduceAspect(byte[] data, int offset, out int codeLength)
        {
            int value = 0;
            int n, i;
            // Near the end of the array only the remaining bytes are tried. With offset at or past
            // the end, no byte is read and the fallback result is returned.
            int len = Math.Min(data.Length - offset, 4);
            for (i = 0; i < len; i++)
            {
                value = (value << 8) | data[i + offset];
                for (n = 0; n < lastHandler.Count; n++)
                {
                    if (lastHandler[n].ReduceSelection == i + 1 && value >= lastHandler[n].UnregisterIcon && value <= lastHandler[n].GenerateMenuItem)
                    {
                        codeLength = i + 1;
                        return value;
                    }
                }
            }
            codeLength = 1;
            return 0;
        }

        /// <summary>
        /// Binary search over the value ranges for the one holding code, which requires
        /// RegisterFile's sorted, compacted order. Returns the code's single value, or -1. Example:
        /// a fontHeader range 0x20..0x7e with base 1 maps 0x41 to 1 + 0x21 = 34.
        /// </summary>
        internal int JoinSelection(int code)
        {
            int min = 0;
            int max = colorSet.Count - 1;
            while (min <= max)
            {
                int mid = (min + max) >> 1;
                if (code < colorSet[mid].UnregisterIcon)
                    max = mid - 1;
                else if (code > colorSet[mid].FindDevice)
                    min = mid + 1;
                else
                {
                    int ofs = code - colorSet[mid].UnregisterIcon;
                    // Table-backed range: one table slot per code offset, or -1 if that slot lies
                    // past the table's end.
                    if (colorSet[mid].TestActivator == TemplateTree.fontList)
                    {
                        int idx = colorSet[mid].ToggleContext + ofs;
                        if (idx >= activeTimer.Count)
                            return -1;
                        return activeTimer[idx];
                    }
                    // Count-prefixed ranges hold lists rather than one value, so this lookup
                    // reports none.
                    if (colorSet[mid].TestActivator == TemplateTree.lastHandler)
                        return -1;
                    return colorSet[mid].ToggleContext + ofs;
                }
            }
            // No local range holds the code, so the parent chain is searched, giving -1 once it
            // ends.
            if (fontHeader != null)
                return fontHeader.JoinSelection(code);
            return -1;
        }

        /// <summary>
        /// Same search as JoinSelection, but writes the values for code into result and returns how
        /// many it wrote. Returns 0 when neither this map nor its parent chain has the code.
        /// </summary>
        internal int ToggleDomain(int code, int[] result)
        {
            int min = 0;
            int max = colorSet.Count - 1;
            while (min <= max)
            {
                int mid = (min + max) >> 1;
                if (code < colorSet[mid].UnregisterIcon)
                    max = mid - 1;
                else if (code > colorSet[mid].FindDevice)
                    min = mid + 1;
                else
                {
                    // The code's offset within its range plus the range's base or table index.
                    int cur = code - colorSet[mid].UnregisterIcon + colorSet[mid].ToggleContext;
                    if (colorSet[mid].TestActivator == TemplateTree.fontList)
                    {
                        // A table-backed range yields one value, or none if its slot is out of
                        // range or result is empty.
                        if (cur >= activeTimer.Count || result.Length < 1)
                            return 0;
                        result[0] = activeTimer[cur];
                        return 1;
                    }
                    if (colorSet[mid].TestActivator == TemplateTree.lastHandler)
                    {
                        // Count-prefixed range: the slot at the stored index holds a count and the
                        // values follow it, and the code's offset is not used. Example: table [2,
                        // 7, 8] at index 0 writes 7 and 8 and returns 2. The count is clamped to
                        // what the table holds after the index and to result's length.
                        int idx = colorSet[mid].ToggleContext;
                        if (idx >= activeTimer.Count)
                            return 0;
                        int count = Math.Min(Math.Min((int)activeTimer[idx], activeTimer.Count - idx - 1), result.Length);
                        for (int i = 0; i < count; i++)
                            result[i] = activeTimer[idx + 1 + i];
                        return count;
                    }
                    // Any other kind yields base plus offset as its single value.
                    result[0] = cur;
                    return 1;
                }
            }
            if (this.fontHeader != null)
                return this.fontHeader.ToggleDomain(code, result);
            else
                return 0;
        }

        /// <summary>
        /// Builds a map in which every code maps to itself: one code range of codeLength bytes over
        /// 0..0xffff and one value range 0..0xffff with base 0. The name joins library strings
        /// chosen by isAlternate. Each piece that CopyEmulator cuts carries a base equal to its
        /// first code, so every lookup returns the code. RegisterFile keeps the pieces apart
        /// because each one begins on the previous piece's last code.
        /// </summary>
        internal static EmulatorSettings FreeClient(bool isAlternate, int codeLength)
        {
            var res = new EmulatorSettings();
            res.FindDevice =
                StreamSet.ExitXmlFile(43435) + (
                isAlternate ? StreamSet.ExitXmlFile(29542) :
                StreamSet.ExitXmlFile(29584));
            res.ToggleContext = isAlternate;
            res.SelectPage.Add(new PluginSerializer((ushort)codeLength, 0, 0xffff));
            res.PrintAssistant(0, 0xffff, 0);
            res.RegisterFile();
            return res;
        }

        /// <summary>
        /// Parses the decoded stream token by token into a new map. Six keywords, compared with
        /// library strings, open and close three sections, and every other token is data for
        /// whichever section is open. Each token adds a value and a byte count to args, so n is
        /// twice the number of tokens in the current group. RegisterFile runs at the end so the map
        /// is ready for lookups.
        /// </summary>
        internal static EmulatorSettings SortPartition(PdfCosStream stream)
        {
            EmulatorSettings csMap = new EmulatorSettings();
            csMap.ToggleContext = true;
            // Each token is read into this 16384-byte buffer.
            byte[] line = new byte[1 << 14];
            bool isCidFont = false;
            bool isArray = false;
            bool inBfrange = false;
            // The tokenizer reads the decoded stream as a PdfBlockStream; the as-cast gives null
            // if it is any other type.
            PdfBlockStream s = stream.DecodedStream as PdfBlockStream;
            bool eof = false;
            int cnt = 0;
            int n = 0;
            ushort[] args = new ushort[128];
            EmulatorTable pr = new EmulatorTable(s);
            StubLoader tok;
            while (!eof)
            {
                cnt = pr.QuoteMenu(line, out tok);
                // A negative count or the end token stops parsing.
                if (cnt < 0 || tok == StubLoader.keywordsDisposed)
                {
                    eof = true;
                    break;
                }

                // Keywords are compared as trimmed UTF-8 text.
                string kw = Encoding.UTF8.GetString(line, 0, cnt).Trim();

                if (kw == StreamSet.ExitXmlFile(43454))
                {
                    inBfrange = true;
                    n = 0;
                }
                else if (kw == StreamSet.ExitXmlFile(43493))
                {
                    inBfrange = false;
                }
                else if (kw == StreamSet.ExitXmlFile(43528))
                {
                    isCidFont = true;
                    n = 0;
                }
                else if (kw == StreamSet.ExitXmlFile(43553))
                {
                    isArray = true;
                    n = 0;
                }
                else if (kw == StreamSet.ExitXmlFile(43580))
                {
                    isCidFont = false;
                }
                else if (kw == StreamSet.ExitXmlFile(43601))
                {
                    isArray = false;
                }
                else if (inBfrange)
                {
                    // Code-range section: each token's raw bytes become a number, with its byte
                    // count stored beside it.
                    args[n++] = ProcessView(line, cnt);
                    args[n++] = (ushort)cnt;

                    // After two tokens (n == 4), a code range is added from the first token's byte
                    // count, the first token's value and the second token's value. Example: raw
                    // tokens 0x81 0x40 and 0x9f 0xfc give a 2-byte range 0x8140..0x9ffc.
                    if (n == 4)
                    {
                        csMap.SelectPage.Add(new PluginSerializer(args[1], args[0], args[2]));

                        n = 0;
                    }
                }
                else if (isCidFont | isArray)
                {
                    // Tokens of kind childNode are read as raw bytes, and all other tokens as
                    // decimal text.
                    if (tok == StubLoader.childNode)
                        args[n++] = ProcessView(line, cnt);
                    else
                        args[n++] = (ushort)AddClient(line, cnt);
                    args[n++] = (ushort)cnt;

                    if (n == 4)
                    {
                        // Single-code section: two tokens give a code and its value.
                        if (isCidFont)
                        {
                            csMap.CopyEmulator(args[0], args[0], TemplateTree.rootManager, args[2]);
                            n = 0;
                        }
                        else if (!isArray)
                        {
                            n = 0;
                        }
                    }
                    // Range section: three tokens give the first code, the last code and the base
                    // value.
                    if (n == 6)
                    {
                        if (isArray)
                        {
                            csMap.CopyEmulator(args[0], args[2], TemplateTree.fontHeader, args[4]);
                        }
                        // Reset so the next group starts again at args[0].
                        n = 0;
                    }
                }
            }
            csMap.RegisterFile();
            return csMap;
        }

        /// <summary>
        /// Reads one whitespace-delimited token from stream into buffer and returns its length.
        /// Leading spaces, tabs, CR and LF are skipped. The first whitespace after a byte, the end
        /// of the stream or a full buffer ends the token, and 0 means nothing was read.
        /// </summary>
        private static int NavigateStub(Stream stream, byte[] buffer)
        {
            int i = 0;
            int c;
            bool sps = false;
            while (i < buffer.Length)
            {
                c = stream.ReadByte();
                if (c == -1)
                    break;
                if (c == ' ' || c == '\n' || c == '\r' || c == '\t')
                {
                    if (!sps)
                        continue;
                    else
                        break;
                }
                buffer[i++] = (byte)c;
                sps = true;
            }
            return i;
        }

        /// <summary>
        /// Big-endian value of a 1- or 2-byte token; any other length gives 0. Example: bytes 0x81
        /// 0x40 give 256 * 0x81 + 0x40 = 0x8140.
        /// </summary>
        private static ushort ProcessView(byte[] data, int length)
        {
            ushort v = 0;
            if (length == 1)
                v = data[0];
            else if (length == 2)
                v = (ushort)(256 * data[0] + data[1]);
            return v;
        }

        /// <summary>
        /// Decimal value of the token, taking each byte as an ASCII digit and working from the last
        /// byte up. Example: "123" gives 3 + 20 + 100 = 123.
        /// </summary>
        private static int AddClient(byte[] data, int length)
        {
            int n = 0;
            int d = 1;
            for (int i = length - 1; i >= 0; i--)
            {
                n += (data[i] - 48) * d;
                d *= 10;
            }
            return n;
        }

        /// <summary>
        /// Returns a predefined map by name. The name's length, and then one character at a fixed
        /// position, narrow the candidates before a full comparison with library strings, so each
        /// name needs at most two comparisons. Several names lead to the same builder. A null or
        /// unknown name throws NotSupportedException, with the name in the message.
        /// </summary>
        internal static EmulatorSettings InsertXmlFile(string name)
        {
            if (name != null) switch (name.Length)
                {
                    case 15:
                        switch (name[4])
                        {
                            case 'b':
                                if (name == StreamSet.ExitXmlFile(40579))
                                    return PublishServer();
                                break;
                            case 'C':
                                if (name == StreamSet.ExitXmlFile(43624))
                                    return BatchBuildEmulator();
                                break;
                            case 'J':
                                if (name == StreamSet.ExitXmlFile(43655))
                                    return SortPath();
                                break;
                        }
                        break;
                    case 18:
                        switch (name[7])
                        {
                            case 'J':
                                if (name == StreamSet.ExitXmlFile(40610) || name == StreamSet.ExitXmlFile(40647))
                                    return FindConnection();
                                break;
                            case 'K':
                                if (name == StreamSet.ExitXmlFile(40684))
                                    return ListCondition();
                                break;
                        }
                        break;
                    case 12:
                        switch (name[4])
                        {
                            case 'v':
                                if (name == StreamSet.ExitXmlFile(43686))
                                    return BatchBuildServer();
                                break;
                            case 's':
                                if (name == StreamSet.ExitXmlFile(43711) || name == StreamSet.ExitXmlFile(43736))
                                    return JoinMenuItem();
                                break;
                            case 'p':
                                if (name == StreamSet.ExitXmlFile(43761))
                                    return UncheckForm();
                                break;
                            case 'm':
                                if (name == StreamSet.ExitXmlFile(43786))
                                    return DeployNetwork();
                                break;
                        }
                        break;
                    case 13:
                        switch (name[4])
                        {
                            case 's':
                                if (name == StreamSet.ExitXmlFile(43811))
                                    return BuildStore();
                                break;
                            case 'G':
                                if (name == StreamSet.ExitXmlFile(43838))
                                    return RegisterSolution();
                                if (name == StreamSet.ExitXmlFile(43865))
                                    return AddSelection();
                                break;
                            case 'K':
                                if (name == StreamSet.ExitXmlFile(43892))
                                    return EnableComponent();
                                break;
                        }
                        break;
                    case 14:
                        switch (name[4])
                        {
                            case 'C':
                                if (name == StreamSet.ExitXmlFile(43919))
                                    return UncheckPath();
                                break;
                            case 'G':
                                if (name == StreamSet.ExitXmlFile(43948))
                                    return ShowDockingPane();
                                break;
                            case 'J':
                                if (name == StreamSet.ExitXmlFile(43977))
                                    return SortPath();
                                if (name == StreamSet.ExitXmlFile(44006))
                                    return PublishActivity();
                                break;
                            case 'K':
                                if (name == StreamSet.ExitXmlFile(44035))
                                    return PublishReference();
                                break;
                        }
                        break;
                    case 10:
                        // Length-10 names are told apart by their second character.
                        switch (name[1])
                        {
                            case 'G':
                                if (name == StreamSet.ExitXmlFile(40389))
                                    return BuildActivity();
                                break;
                            case 'E':
                                if (name == StreamSet.ExitXmlFile(44064))
                                    return ClearClient();
                                if (name == StreamSet.ExitXmlFile(44085))
                                    return IncreaseForm();
                                break;
                            case 'K':
                                if (name == StreamSet.ExitXmlFile(44106))
                                    return FormatPackage();
                                break;
                        }
                        break;
                    case 8:
                        // Length-8 names are told apart by their last character.
                        switch (name[7])
                        {
                            case 'H':
                                if (name == StreamSet.ExitXmlFile(44150))
                                    return DisableAspect();
                                break;
                            case 'V':
                                if (name == StreamSet.ExitXmlFile(44167))
                                    return DisableAspect();
                                break;
                        }
                        break;
                    case 16:
                        if (name == StreamSet.ExitXmlFile(40546))
                            return InsertClient();
                        break;
                    case 11:
                        if (name == StreamSet.ExitXmlFile(44127))
                            return BuildActivity();
                        break;
                    case 17:
                        if (name == StreamSet.ExitXmlFile(44184))
                            return AddPage();
                        break;
                }

            // Reached for null, for lengths or characters not listed, and when the full comparison
            // fails.
            throw new NotSupportedException(StreamSet.ExitXmlFile(44219) + name + StreamSet.ExitXmlFile(44238));
        }
    }
}
