/*
 * Holds a PDF CMap-style lookup table that turns character codes read from font text into numeric
 * values. The table is built from a parsed CMap stream, from an identity layout, or from a
 * predefined CMap name. Codespace ranges decide how many bytes of input make up one code, and
 * ordered mapping ranges turn that code into a value. A shared ushort index table backs ranges
 * whose values are not consecutive. Ranges are added with SelectNode or ResolveFunction and must
 * then be sorted and merged by PublishFile before EditResource or HideContext binary-search them;
 * codes outside every local range fall through to the RemoveStub parent table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Uwp
{
    internal partial class LineSettings
    {
        private string optionsList;
        /// <summary>
        /// Parent table searched by EditResource and HideContext when no local range holds the
        /// code; null ends the chain.
        /// </summary>
        private LineSettings dataSet;
        private bool childOptions;
        /// <summary>
        /// Codespace ranges, each giving a byte length and an inclusive code bound that
        /// ChangeDeployment tests.
        /// </summary>
        private List<ResourceStream> wrapperEnabled;
        /// <summary>
        /// Mapping ranges, kept sorted by PublishFile so the lookups can binary-search them.
        /// </summary>
        private List<ComponentType> pathAvailable;
        /// <summary>
        /// Index table shared by indexed ranges; multi-value ranges store a count slot followed by
        /// that many values.
        /// </summary>
        private List<ushort> keywordsInitialized;
        /// <summary>
        /// Creates the three lists up front so adding and lookups never meet a null list; the name
        /// and parent stay null until set.
        /// </summary>
        internal LineSettings()
        {
            wrapperEnabled = new List<ResourceStream>();
            pathAvailable = new List<ComponentType>();
            keywordsInitialized = new List<ushort>();
        }

        internal string InsertProject
        {
            get
            {
                return optionsList;
            }
            set
            {
                optionsList = value;
            }
        }

        internal LineSettings RemoveStub
        {
            get
            {
                return dataSet;
            }
            set
            {
                dataSet = value;
            }
        }

        /// <summary>
        /// RegisterConfig sets this flag from its argument, and UncheckAspect always sets it to
        /// true.
        /// </summary>
        internal bool DeletePane
        {
            get
            {
                return childOptions;
            }
            set
            {
                childOptions = value;
            }
        }

        /// <summary>
        /// Returned as the live list, so anything a caller adds changes the codespace that
        /// ChangeDeployment uses.
        /// </summary>
        internal List<ResourceStream> ShowProcess
        {
            get
            {
                return wrapperEnabled;
            }
        }

        /// <summary>
        /// The live mapping list; entries added through it are only searchable after PublishFile
        /// has sorted them.
        /// </summary>
        internal List<ComponentType> ClearDeployment
        {
            get
            {
                return pathAvailable;
            }
        }

        internal List<ushort> FindPane
        {
            get
            {
                return keywordsInitialized;
            }
        }

        /// <summary>
        /// Appends one value to the index table unless it already holds 65536 entries, which keeps
        /// every position within ushort range. A false result tells PublishFile to keep the range
        /// separate.
        /// </summary>
        private bool ListAddin(ushort optionsList)
        {
            if (keywordsInitialized.Count >= 65536)
                return false;
            keywordsInitialized.Add(optionsList);
            return true;
        }

        /// <summary>
        /// Adds a mapping from the inclusive code span optionsList..dataSet to values starting at
        /// wrapperEnabled, with mode childOptions. A reversed span is ignored. Spans wider than
        /// 16383 are cut recursively: the first piece is stored, and the remainder is passed on
        /// with both its start and its destination advanced by 16383, until every piece fits.
        /// </summary>
        internal void SelectNode(ushort optionsList, ushort dataSet, ReferenceLoader childOptions, ushort wrapperEnabled)
        {
            if (optionsList > dataSet)
                return;
            // 16383 is the widest span one entry may cover; PublishFile merges under the same
            // limit.
            if (dataSet - optionsList > 16383)
            {
                SelectNode(optionsList, (ushort)(optionsList + 16383), childOptions, wrapperEnabled);
                SelectNode((ushort)(optionsList + 16383), dataSet, childOptions, (ushort)(wrapperEnabled + 16383));
                return;
            }
            ComponentType item = new ComponentType();
            item.PublishEditor = optionsList;
            // Stores the width rather than the end code, so a single code has width zero.
            item.TestComponent = (ushort)(dataSet - optionsList);
            item.RemoveStub = childOptions;
            item.DeletePane = wrapperEnabled;
            pathAvailable.Add(item);
        }

        /// <summary>
        /// Adds a mapping of the span optionsList..dataSet to values starting at childOptions. A
        /// one-code span (width zero) gets single mode and anything wider gets range mode;
        /// SelectNode does any splitting.
        /// </summary>
        internal void ResolveFunction(ushort optionsList, ushort dataSet, ushort childOptions)
        {
            ushort srcLow = optionsList;
            ushort srcHigh = dataSet;
            ReferenceLoader mode = (dataSet - optionsList) != 0 ? ReferenceLoader.dataSet : ReferenceLoader.optionsList;

            SelectNode(srcLow, srcHigh, mode, childOptions);
        }
        /// <summary>
        /// Sorts the mapping ranges with ComponentType.ShowProcess, then compacts them in place.
        /// destIndex marks the last kept entry, and each later entry either widens it or is copied
        /// to the next slot. Only entries whose codes directly follow the kept entry's end can
        /// merge, and a merged span never exceeds 16383. Lookups depend on the sorted order, so
        /// this must run after ranges are added.
        /// </summary>
        internal void PublishFile()
        {
            // Zero or one entry is already compact, and the loop below starts reading at index 1.
            if (pathAvailable.Count <= 1)
                return;
            pathAvailable.Sort(ComponentType.ShowProcess);
            int destIndex = 0;
            int srcIndex = 1;

            ComponentType srcMap = pathAvailable[srcIndex];

            for (; srcIndex < pathAvailable.Count; srcIndex++)
            {
                // Multi-value entries are never merged with a neighbour.
                if (pathAvailable[srcIndex].RemoveStub == ReferenceLoader.wrapperEnabled)
                    pathAvailable[++destIndex] = pathAvailable[srcIndex];
                else if (pathAvailable[destIndex].InsertProject + 1 == pathAvailable[srcIndex].PublishEditor)
                {
                    // True when the source's first value follows the kept entry's last value. For
                    // a kept entry covering 0x20..0x21 mapped from 5, this gives 1 + 5 + 1 = 7, so
                    // a source starting at code 0x22 with value 7 continues it.
                    if ((pathAvailable[destIndex].InsertProject - pathAvailable[destIndex].PublishEditor + pathAvailable[destIndex].DeletePane + 1) == pathAvailable[srcIndex].DeletePane)
                    {
                        //the ranges are sequitur
                        if (pathAvailable[destIndex].RemoveStub == ReferenceLoader.optionsList || pathAvailable[destIndex].RemoveStub == ReferenceLoader.dataSet)
                        {
                            //the dest range is optionsList or dataSet mapped
                            if ((pathAvailable[srcIndex].InsertProject - pathAvailable[destIndex].PublishEditor) <= 16383)
                            {
                                //can modify dest range
                                pathAvailable[destIndex].RemoveStub = ReferenceLoader.dataSet;
                                // The kept single or range entry becomes a range ending at the
                                // source's end code.
                                pathAvailable[destIndex].TestComponent = (ushort)(pathAvailable[srcIndex].InsertProject - pathAvailable[destIndex].PublishEditor);
                                continue;
                            }
                        }
                        // An indexed entry can absorb only a single code, whose value is appended
                        // to the index table.
                        if (pathAvailable[destIndex].RemoveStub == ReferenceLoader.childOptions)
                        {
                            //the dest range is indexed mapped
                            if (pathAvailable[srcIndex].RemoveStub == ReferenceLoader.optionsList)
                            {
                                //the src range is optionsList mapped
                                if ((pathAvailable[srcIndex].InsertProject - pathAvailable[destIndex].PublishEditor) <= 16383)
                                {
                                    //can modify dest range
                                    if (ListAddin(pathAvailable[srcIndex].DeletePane))
                                    {
                                        //data was added to the index
                                        pathAvailable[destIndex].TestComponent = (ushort)(pathAvailable[srcIndex].InsertProject - pathAvailable[destIndex].PublishEditor);
                                        continue;
                                    }
                                    else
                                    {
                                        //no more space in index
                                        pathAvailable[++destIndex] = pathAvailable[srcIndex];
                                        continue;
                                    }
                                }
                            }
                        }
                        //first range is indexed mapped, second range is dataSet mapped
                        if (pathAvailable[destIndex].RemoveStub == ReferenceLoader.childOptions)
                        {
                            // A range cannot be expressed through the index, so it starts a new
                            // entry.
                            if (pathAvailable[srcIndex].RemoveStub == ReferenceLoader.dataSet)
                            {
                                //can't modify first range
                                pathAvailable[++destIndex] = pathAvailable[srcIndex];
                                continue;
                            }
                        }
                        //the ranges can't be combined to one range
                        pathAvailable[++destIndex] = pathAvailable[srcIndex];
                    }
                    else
                    {
                        // Here the codes are consecutive but the values are not, so two single
                        // codes are turned into one indexed entry holding both values.
                        if (pathAvailable[destIndex].RemoveStub == ReferenceLoader.optionsList)
                        {
                            //the dest range is optionsList mapped
                            if (pathAvailable[srcIndex].RemoveStub == ReferenceLoader.optionsList)
                            {
                                //the src range is optionsList mapped
                                bool dataAdded = ListAddin(pathAvailable[destIndex].DeletePane) &&
                                                    ListAddin(pathAvailable[srcIndex].DeletePane);
                                if (dataAdded)
                                {
                                    pathAvailable[destIndex].RemoveStub = ReferenceLoader.childOptions;
                                    pathAvailable[destIndex].TestComponent = (ushort)(pathAvailable[srcIndex].InsertProject - pathAvailable[destIndex].PublishEditor);
                                    // Both values were just appended, so the offset points at the
                                    // first of the last two slots. With 10 index entries before,
                                    // the values land at 10 and 11, and DeletePane becomes 12 - 2
                                    // = 10.
                                    pathAvailable[destIndex].DeletePane = (ushort)(keywordsInitialized.Count - 2);
                                }
                                else
                                {
                                    pathAvailable[++destIndex] = pathAvailable[srcIndex];
                                }
                                continue;

                            }
                        }
                        // An indexed entry keeps growing by one index value per following single
                        // code, within the 16383 span limit.
                        if (pathAvailable[destIndex].RemoveStub == ReferenceLoader.childOptions)
                        {
                            //the dest range is indexed mapped
                            if (pathAvailable[srcIndex].RemoveStub == ReferenceLoader.optionsList)
                            {
                                //the src range is optionsList mapped
                                if ((pathAvailable[srcIndex].InsertProject - pathAvailable[destIndex].PublishEditor) <= 16383)
                                {
                                    if (ListAddin(pathAvailable[srcIndex].DeletePane))
                                    {
                                        pathAvailable[destIndex].TestComponent = (ushort)(pathAvailable[srcIndex].InsertProject - pathAvailable[destIndex].PublishEditor);
                                    }
                                    else
                                    {
                                        pathAvailable[++destIndex] = pathAvailable[srcIndex];
                                    }
                                    continue;
                                }
                            }
                        }
                        pathAvailable[++destIndex] = pathAvailable[srcIndex];

                    }
                }
                else
                    pathAvailable[++destIndex] = pathAvailable[srcIndex];
            }
            // Drops the slots left over after compaction; for 5 entries with destIndex 2, this
            // removes 2 entries starting at index 3.
            pathAvailable.RemoveRange(destIndex + 1, pathAvailable.Count - destIndex - 1);
        }
        /// <summary>
        /// Reads one big-endian character code of 1 to 4 bytes starting at offset dataSet and
        /// reports its byte count in childOptions. After each byte, the value so far is tested
        /// against every codespace range of that byte length, and the first match ends the read.
        /// With a two-byte range 0x8140..0x9FFC, bytes 81 40 fail as the one-byte value 0x81, then
        /// match as 0x8140 with a count of 2.
        /// </summary>
        internal int ChangeDeployment(byte[] optionsList, int dataSet, out int childOptions)
        {
            int retVal = 0;
            int code, ix;

            // Math.Min stops the read at the buffer end; a non-positive remainder skips the loop
            // entirely.
            for (int i = 0, count = Math.Min(optionsList.Length - dataSet, 4); i < count; i++)
            {
                retVal = (retVal << 8) | optionsList[i + dataSet];

                for (ix = 0; ix < wrapperEnabled.Count; ix++)
                {
                    if (wrapperEnabled[ix].RemoveStore == (i + 1))
                    {
                        if (retVal >= wrapperEnabled[ix].PublishEditor)
                        {
                            if (retVal <= wrapperEnabled[ix].TestComponent)
                            {
                                childOptions = i + 1;
                                return retVal;
                            }
                        }
                    }
                }

            }
            // With no match, or an offset at or past the end, it returns 0 with a count of 1, so
            // callers still move forward.
            childOptions = 1;
            return 0;
        }

        /// <summary>
        /// Binary-searches the sorted mapping ranges for the code, using PublishEditor and
        /// InsertProject as inclusive bounds, and returns one mapped value.
        /// </summary>
        internal int EditResource(int optionsList)
        {
            int pp = 0;
            int right = pathAvailable.Count - 1;

            while (pp <= right)
            {
                int p = (pp + right) >> 1;

                if (optionsList < pathAvailable[p].PublishEditor)
                    right = p - 1;
                else if (optionsList > pathAvailable[p].InsertProject)
                    pp = p + 1;
                else
                {
                    // The code's offset inside its range plus the entry's base. For a range
                    // starting at 0x20 with base 1, code 0x41 gives 0x41 - 0x20 + 1 = 34. Single
                    // and range entries return this directly, while indexed entries read their
                    // value from the index table at this position.
                    int pos = optionsList - pathAvailable[p].PublishEditor + pathAvailable[p].DeletePane;

                    if (pathAvailable[p].RemoveStub == ReferenceLoader.childOptions)
                    {
                        return keywordsInitialized[pos];
                    }
                    else if (pathAvailable[p].RemoveStub == ReferenceLoader.wrapperEnabled)
                    {
                        // A multi-value entry cannot be answered with one value, so -1 is
                        // returned; HideContext reads such entries.
                        return -1;
                    }
                    else
                        return pos;
                }
            }

            // A miss falls through to the parent table; -1 means no table in the chain maps the
            // code.
            if (dataSet != null)
                return dataSet.EditResource(optionsList);
            return -1;
        }
        /// <summary>
        /// Runs the same search as EditResource, but writes the mapped values into dataSet and
        /// returns how many were written. It returns 0 when no table in the parent chain maps the
        /// code. The caller's array must hold at least one value, and as many as any multi-value
        /// entry lists.
        /// </summary>
        internal int HideContext(int optionsList, int[] dataSet)
        {
            int p, i;
            int rm;
            int left = 0;
            int right = pathAvailable.Count - 1;

            while (left <= right)
            {
                p = (left + right) >> 1;

                if (optionsList < pathAvailable[p].PublishEditor)
                    right = p - 1;
                else if (optionsList > pathAvailable[p].InsertProject)
                    left = p + 1;
                else
                {
                    rm = optionsList - pathAvailable[p].PublishEditor + pathAvailable[p].DeletePane;

                    if (pathAvailable[p].RemoveStub == ReferenceLoader.childOptions)
                    {
                        dataSet[0] = keywordsInitialized[rm];
                        return 1;
                    }
                    else if (pathAvailable[p].RemoveStub == ReferenceLoader.wrapperEnabled)
                    {
                        // For a multi-value entry, DeletePane points at a count slot with the
                        // values after it, so a count of 3 at slot 8 copies slots 9, 10 and 11.
                        int num = pathAvailable[p].DeletePane;

                        for (i = 0; i < keywordsInitialized[num]; i++)
                            dataSet[i] = keywordsInitialized[num + i + 1];
                        return keywordsInitialized[num];
                    }
                    else
                    {
                        dataSet[0] = rm;
                        return 1;
                    }
                }
            }
            // this.dataSet is the parent table; the bare dataSet here is the output array
            // parameter.
            if (this.dataSet != null)
                return this.dataSet.HideContext(optionsList, dataSet);
            return 0;
        }

        /// <summary>
        /// Builds an identity table named Identity-H when optionsList is true and Identity-V when
        /// false. It has one codespace of dataSet-byte codes covering 0..65535, with every code
        /// mapped to itself. The full span goes through ResolveFunction, so SelectNode splits it
        /// into 16383-wide pieces before PublishFile sorts them.
        /// </summary>
        internal static LineSettings RegisterConfig(bool optionsList, int dataSet)
        {
            LineSettings retVal = new LineSettings();
            retVal.InsertProject = "Identity-" + (!optionsList ? "V" : "H");
            retVal.DeletePane = optionsList;
            // The arguments are byte count, low code and high code, the same order UncheckAspect
            // passes.
            retVal.ShowProcess.Add(new ResourceStream((ushort)dataSet, 0, 65535));
            retVal.ResolveFunction(0, 65535, 0);
            retVal.PublishFile();
            return retVal;
        }
        /// <summary>
        /// Parses a CMap stream token by token and builds a table from its codespacerange, cidchar
        /// and cidrange sections; other tokens are ignored. Each section keyword resets the token
        /// counter num, and the section contents are collected into tokens as value and byte-length
        /// pairs. Reading stops when ClearDeployment returns a negative length or reports scope
        /// childName. PublishFile then sorts and merges the collected ranges.
        /// </summary>
        internal static LineSettings UncheckAspect(PdfCosStream optionsList)
        {
            LineSettings retVal = new LineSettings();
            retVal.DeletePane = true;
            // Each token is read into this buffer, and ClearDeployment returns its used length.
            byte[] buffer = new byte[16384];

            bool cidchar = false;
            bool cidrange = false;
            bool cmapSpace = false;

            PdfBlockStream stream = optionsList.DecodedStream as PdfBlockStream;

            bool cmapend = false;
            int length = 0;
            int num = 0;

            ushort[] tokens = new ushort[128];

            CommandInfo cmap = new CommandInfo(stream);

            AssemblyScope scope = AssemblyScope.childName;

            while (!cmapend)
            {
                length = cmap.ClearDeployment(buffer, out scope);
                if (length < 0 || scope == AssemblyScope.childName)
                {
                    cmapend = true;
                    break;
                }

                string strValue = System.Text.Encoding.UTF8.GetString(buffer, 0, length).Trim();

                if (strValue == "begincodespacerange")
                {
                    cmapSpace = true;
                    num = 0;
                }
                else if (strValue == "endcodespacerange")
                    cmapSpace = false;
                else if (strValue == "begincidchar")
                {
                    cidchar = true;
                    num = 0;
                }
                else if (strValue == "begincidrange")
                {
                    cidrange = true;
                    num = 0;
                }
                else if (strValue == "endcidchar")
                    cidchar = false;
                else if (strValue == "endcidrange")
                    cidrange = false;
                else if (cmapSpace)
                {
                    // Codespace bounds are byte strings, so each is stored as its value and its
                    // byte length; after low and high, slots 0 to 3 hold low, low length, high and
                    // high length.
                    tokens[num++] = CopyCommand(buffer, length);
                    tokens[num++] = (ushort)length;
                    if (num == 4)
                    {
                        // Only the low bound's byte length is used as the codespace length.
                        retVal.ShowProcess.Add(new ResourceStream(tokens[1], tokens[0], tokens[2]));
                        num = 0;
                    }
                }
                else if (cidchar | cidrange)
                {
                    // Tokens read with scope valuesCache are taken as raw code bytes, and all
                    // others are parsed as decimal digits.
                    if (scope == AssemblyScope.valuesCache)
                        tokens[num++] = CopyCommand(buffer, length);
                    else
                        tokens[num++] = (ushort)OpenPage(buffer, length);
                    tokens[num++] = (ushort)length;
                    if (num == 4)
                    {
                        // A cidchar line is a code then a CID, so four slots complete it, and the
                        // one code is mapped to the CID in slot 2.
                        if (cidchar)
                        {
                            retVal.SelectNode(tokens[0], tokens[0], ReferenceLoader.optionsList, tokens[2]);
                            num = 0;
                        }
                        else if (!cidrange)
                        {
                            num = 0;
                        }//else wait until 6 tokens are available
                    }
                    // A cidrange line is low, high and CID, filling six slots, with the values in
                    // slots 0, 2 and 4.
                    if (num == 6)
                    {
                        if (cidrange)
                            retVal.SelectNode(tokens[0], tokens[2], ReferenceLoader.dataSet, tokens[4]);
                        num = 0;
                    }
                }
            }

            retVal.PublishFile();
            return retVal;
        }
        /// <summary>
        /// Reads one whitespace-separated token from the stream into dataSet and returns its
        /// length. Leading spaces, tabs, CR and LF are skipped. The first whitespace after data,
        /// the end of the stream or a full buffer ends the token, and the ending whitespace byte is
        /// consumed. It returns 0 when only whitespace or nothing remains.
        /// </summary>
        private static int ProcessView(Stream optionsList, byte[] dataSet)
        {
            int i = 0;
            int b = 0;
            bool readed = false;

            while (i < dataSet.Length)
            {
                b = optionsList.ReadByte();
                if (b == -1)
                    break;
                if (b == 0x20 || b == 0xa || b == 0xd || b == 0x9)
                {
                    if (readed)
                        break;
                }
                else
                {
                    dataSet[i++] = (byte)b;
                    readed = true;
                }
            }
            return i;
        }
        /// <summary>
        /// Turns a one- or two-byte code into a big-endian number: bytes 81 40 give 0x100 * 0x81 +
        /// 0x40 = 0x8140. Any other length yields 0.
        /// </summary>
        private static ushort CopyCommand(byte[] optionsList, int dataSet)
        {
            ushort retVal = 0;

            if (dataSet == 1)
                retVal = optionsList[0];
            else if (dataSet == 2)
                retVal = (ushort)(0x100 * optionsList[0] + optionsList[1]);
            return retVal;
        }
        /// <summary>
        /// Parses ASCII decimal digits from the last byte backwards, weighting each by a growing
        /// power of ten, so 1 2 3 gives 3 + 20 + 100 = 123. Bytes are not checked to be digits, and
        /// callers cast the result to ushort, so values above 65535 wrap.
        /// </summary>
        private static int OpenPage(byte[] optionsList, int dataSet)
        {
            int value = 0;
            int b = 1;
            for (int i = dataSet - 1; i >= 0; i--)
            {
                value += (optionsList[i] - 48) * b;
                b = b * 10;
            }
            return value;
        }
        /// <summary>
        /// Returns the built-in table for a predefined CMap name, written with its leading slash;
        /// some names share one builder. A null name gives null, and any name not listed throws
        /// NotSupportedException.
        /// </summary>
        internal static LineSettings ViewEmulator(string optionsList)
        {
            LineSettings retVal = null;

            if (optionsList != null)
            {
                switch (optionsList)
                {
                    case "/Adobe-CNS1-UCS2":
                        retVal = DisableView();
                        break;
                    case "/Adobe-GB1-UCS2":
                        retVal = CopyDevice();
                        break;
                    case "/Adobe-Japan1-UCS2":
                    case "/Adobe-Japan2-UCS2":
                        retVal = ToggleBuilder();
                        break;
                    case "/Adobe-Korea1-UCS2":
                        retVal = RegisterAssembly();
                        break;
                    case "/83pv-RKSJ-H":
                        retVal = ExtractDockingPane();
                        break;
                    case "/90ms-RKSJ-H":
                    case "/90ms-RKSJ-V":
                        retVal = QuoteMethod();
                        break;
                    case "/90msp-RKSJ-H":
                        retVal = DeleteOutline();
                        break;
                    case "/UniCNS-UCS2-H":
                        retVal = CleanOptions();
                        break;
                    case "/UniCNS-UTF16-H":
                        retVal = ListQueue();
                        break;
                    case "/UniGB-UCS2-H":
                        retVal = SaveSymbol();
                        break;
                    case "/UniGB-UCS2-V":
                        retVal = DetachSolution();
                        break;
                    case "/UniGB-UTF16-H":
                        retVal = SelectWindow();
                        break;
                    case "/GBK-EUC-H":
                    case "/GBKp-EUC-H":
                        retVal = AllocateDomain();
                        break;
                    case "/GBK2K-H":
                    case "/GBK2K-V":
                        retVal = QuoteQueue();
                        break;
                    case "/UniJIS-UCS2-H":
                    case "/UniJIS-UTF16-H":
                        retVal = GenerateQueue();
                        break;
                    case "/UniJIS-UCS2-V":
                        retVal = PrintDrive();
                        break;
                    case "/UniJIS-UCS2-HW-H":
                        retVal = QuotePlugin();
                        break;
                    case "/KSC-EUC-H":
                        retVal = DeployProject();
                        break;
                    case "/KSCms-UHC-H":
                        retVal = DetachFile();
                        break;
                    case "/KSCpc-EUC-H":
                        retVal = RegisterSymbol();
                        break;
                    case "/UniKS-UCS2-H":
                        retVal = UnregisterPage();
                        break;
                    case "/UniKS-UTF16-H":
                        retVal = OrderDockingPane();
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            return retVal;
        }
    }
}
