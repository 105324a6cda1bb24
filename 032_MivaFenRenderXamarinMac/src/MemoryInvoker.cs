/*
 * Maps character codes to glyph indices. A list of code-space entries tells ExitTeltanex how many
 * bytes form one code, and a sorted list of ranges tells AddSelection and QuoteFile which index or
 * indices a code resolves to. Ranges are added through CheckServer and UpdateEditor, either by
 * PublishDomain's identity map or from sections that UnregisterAction parses out of a PDF stream.
 * UncheckAddin must run before any lookup, because it sorts the list the lookups binary-search and
 * merges neighbouring ranges, moving irregular index runs into a shared ushort table. When no
 * local range holds a code, the lookups fall through to the map chained in SplitAspect, and
 * CopyMenu picks one of many built-in maps by name.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class MemoryInvoker
    {
        /// <summary>
        /// Backing field for SelectProcess; PublishDomain fills it by joining two strings from
        /// ServerFactory.InsertToolbox, the second chosen by the wide flag.
        /// </summary>
        string optionsDisposed;
        internal string SelectProcess
        {
            get
            {
                return optionsDisposed;
            }
            set
            {
                optionsDisposed = value;
            }
        }

        /// <summary>
        /// Next map in a chain. AddSelection and QuoteFile defer to it whenever no range here
        /// contains the code, and a null value ends the chain.
        /// </summary>
        MemoryInvoker nextOptions;
        internal MemoryInvoker SplitAspect
        {
            get
            {
                return nextOptions;
            }
            set
            {
                nextOptions = value;
            }
        }

        /// <summary>
        /// Backing field for ExtractStore; UnregisterAction sets it true, and PublishDomain copies
        /// its wide argument into it.
        /// </summary>
        bool pathMap;
        internal bool ExtractStore
        {
            get
            {
                return pathMap;
            }
            set
            {
                pathMap = value;
            }
        }

        /// <summary>
        /// Code-space entries read by ExitTeltanex. Each one gives a byte count (PrintStore) and an
        /// inclusive low and high code for codes of that length.
        /// </summary>
        List<PaneTree> sessionCollection;
        internal List<PaneTree> InsertPlugin
        {
            get
            {
                return sessionCollection;
            }
        }

        /// <summary>
        /// Mapping ranges, kept sorted by UncheckAddin. Each has a first code (Attach), a span
        /// (UpdateOptions, last minus first), a kind (SplitAspect) and a start index (ExtractStore)
        /// whose meaning depends on the kind.
        /// </summary>
        List<OutlineType> captionList;
        internal List<OutlineType> ProcessPackage
        {
            get
            {
                return captionList;
            }
        }

        /// <summary>
        /// Shared table for ranges whose indices are not consecutive. A pathMap range reads one
        /// entry per code, starting at its ExtractStore; a sessionCollection range reads a count
        /// followed by that many indices.
        /// </summary>
        List<ushort> currentUrl;
        internal List<ushort> DetachContext
        {
            get
            {
                return currentUrl;
            }
        }

        internal MemoryInvoker()
        {
            this.sessionCollection = new List<PaneTree>();
            this.captionList = new List<OutlineType>();
            this.currentUrl = new List<ushort>();
        }


        /// <summary>
        /// Appends one index to the shared table and returns false once the table holds 65536
        /// entries, so every position stays addressable by a ushort. When this fails, callers keep
        /// the range unmerged instead.
        /// </summary>
        private bool RebuildDirectory(ushort character)
        {
            if (currentUrl.Count >= 65536)
            {
                return false;
            }

            currentUrl.Add(character);
            return true;
        }

        /// <summary>
        /// Adds a range without sorting or merging, so UncheckAddin must run before any lookup.
        /// Nothing is added when firstChar exceeds lastChar.
        /// </summary>
        internal void CheckServer(ushort firstChar, ushort lastChar, BuilderTree glyphTable, ushort index)
        {
            if (firstChar > lastChar)
            {
                return;
            }

            // Spans longer than 16383 are split recursively, with the index advanced alongside the
            // code. For 0..40000 at index 0 this stores 0..16383 at 0, then 16383..32766 at 16383,
            // then 32766..40000 at 32766.
            if (lastChar - firstChar > 16383)
            {
                CheckServer(firstChar, (ushort)(firstChar + 16383), glyphTable, index);
                CheckServer((ushort)(firstChar + 16383), lastChar, glyphTable, (ushort)(index + 16383));
                return;
            }

            OutlineType range = new OutlineType();
            range.Attach = firstChar;
            // UpdateOptions holds the span rather than the last code, so a single code gets zero.
            range.UpdateOptions = (ushort)(lastChar - firstChar);
            range.SplitAspect = glyphTable;
            range.ExtractStore = index;

            captionList.Add(range);
        }

        /// <summary>
        /// A single code is stored as optionsDisposed and a longer run as nextOptions. Both kinds
        /// resolve a code to its offset from the first code plus glyphIndex; only UncheckAddin
        /// treats them differently.
        /// </summary>
        internal void UpdateEditor(ushort firstChar, ushort lastChar, ushort glyphIndex)
        {
            CheckServer(firstChar, lastChar, lastChar == firstChar ? BuilderTree.optionsDisposed : BuilderTree.nextOptions, glyphIndex);
        }

        /// <summary>
        /// Sorts and compacts the ranges in place. lastRangeIndex is the last kept slot and k scans
        /// the rest; each candidate either extends the kept range or is copied into the next slot.
        /// Lists of zero or one range need neither step.
        /// </summary>
        internal void UncheckAddin()
        {
            if (captionList.Count <= 1)
            {
                return;
            }

            //sort ranges
            captionList.Sort(OutlineType.InsertPlugin);

            //merge ranges
            int lastRangeIndex = 0;
            int k = 1;
            for (; k < captionList.Count; k++)
            {
                // sessionCollection ranges carry a count-prefixed index list, so they are never
                // merged and are always kept as their own range.
                if (captionList[k].SplitAspect == BuilderTree.sessionCollection)
                {
                    captionList[++lastRangeIndex] = captionList[k];
                    continue;
                }

                //ranges are adjacent
                if (captionList[lastRangeIndex].SelectProcess + 1 == captionList[k].Attach)
                {
                    // True when the next range's index continues from the kept range's last index.
                    // Example: a kept range 65..65 at index 10 and a next range 66 at index 11
                    // give 65-65+10+1 = 11.
                    if (captionList[lastRangeIndex].SelectProcess - captionList[lastRangeIndex].Attach + captionList[lastRangeIndex].ExtractStore + 1 == captionList[k].ExtractStore)
                    {
                        // A kept single or run absorbs the next range and becomes nextOptions,
                        // provided the result spans at most 16383; the lookup formula still gives
                        // each code its own index.
                        if (captionList[lastRangeIndex].SplitAspect == BuilderTree.optionsDisposed || captionList[lastRangeIndex].SplitAspect == BuilderTree.nextOptions)
                        {
                            if (captionList[k].SelectProcess - captionList[lastRangeIndex].Attach <= 16383)
                            {
                                captionList[lastRangeIndex].SplitAspect = BuilderTree.nextOptions;
                                captionList[lastRangeIndex].UpdateOptions = (ushort)(captionList[k].SelectProcess - captionList[lastRangeIndex].Attach);
                                continue;
                            }
                        }

                        // A table range followed by a single code whose index happens to continue:
                        // the index is appended to the table and the kind stays the same.
                        if (captionList[lastRangeIndex].SplitAspect == BuilderTree.pathMap)
                        {
                            if (captionList[k].SplitAspect == BuilderTree.optionsDisposed)
                            {
                                if (captionList[k].SelectProcess - captionList[lastRangeIndex].Attach <= 16383)
                                {
                                    // The table stays contiguous for this range, because only the
                                    // range at lastRangeIndex is ever extended and every append
                                    // goes to the table's end.
                                    if (RebuildDirectory(captionList[k].ExtractStore))
                                    {
                                        captionList[lastRangeIndex].UpdateOptions = (ushort)(captionList[k].SelectProcess - captionList[lastRangeIndex].Attach);
                                        continue;
                                    }
                                    //else add it a new range
                                    captionList[++lastRangeIndex] = captionList[k];
                                    continue;
                                }
                            }
                        }

                        // A table range followed by a consecutive run stays separate; the run is
                        // not converted into table entries.
                        if (captionList[lastRangeIndex].SplitAspect == BuilderTree.pathMap)
                        {
                            if (captionList[k].SplitAspect == BuilderTree.nextOptions)
                            {
                                captionList[++lastRangeIndex] = captionList[k];
                                continue;
                            }
                        }

                        // The indices continue, but no merge rule applied (for instance a kind
                        // mismatch or a span over 16383), so the range is kept as it is.
                        captionList[++lastRangeIndex] = captionList[k];
                    }
                    else
                    {
                        // Adjacent codes whose indices jump. Two single codes become a two-entry
                        // table range. Example: 65 at index 10 and 66 at index 20 push 10 and 20,
                        // and 66 later resolves to table entry ExtractStore+1, which holds 20.
                        if (captionList[lastRangeIndex].SplitAspect == BuilderTree.optionsDisposed)
                        {
                            if (captionList[k].SplitAspect == BuilderTree.optionsDisposed)
                            {
                                if (RebuildDirectory(captionList[lastRangeIndex].ExtractStore) && RebuildDirectory(captionList[k].ExtractStore))
                                {
                                    captionList[lastRangeIndex].SplitAspect = BuilderTree.pathMap;
                                    captionList[lastRangeIndex].UpdateOptions = (ushort)(captionList[k].SelectProcess - captionList[lastRangeIndex].Attach);
                                    // The two entries just appended are the last two in the table,
                                    // so the range starts at Count - 2.
                                    captionList[lastRangeIndex].ExtractStore = (ushort)(currentUrl.Count - 2);
                                    continue;
                                }
                                //else add it a new range
                                captionList[++lastRangeIndex] = captionList[k];
                                continue;
                            }
                        }
                        else if (captionList[lastRangeIndex].SplitAspect == BuilderTree.pathMap)
                        {
                            // A single code with a non-continuing index still extends an existing
                            // table range, within the 16383 span limit.
                            if (captionList[k].SplitAspect == BuilderTree.optionsDisposed)
                            {
                                if (captionList[k].SelectProcess - captionList[lastRangeIndex].Attach <= 16383)
                                {
                                    if (RebuildDirectory(captionList[k].ExtractStore))
                                    {
                                        captionList[lastRangeIndex].UpdateOptions = (ushort)(captionList[k].SelectProcess - captionList[lastRangeIndex].Attach);
                                        continue;
                                    }
                                    // The table is full, so the single code is kept as its own
                                    // range.
                                    captionList[++lastRangeIndex] = captionList[k];
                                    continue;
                                }
                            }
                        }

                        //just add the next range
                        captionList[++lastRangeIndex] = captionList[k];
                    }
                }
                else //ranges are not adjacent
                {
                    //just add the next range
                    captionList[++lastRangeIndex] = captionList[k];
                    continue;
                }
            }
            // Everything after the last kept slot is a leftover copy from the compaction.
            captionList.RemoveRange(lastRangeIndex + 1, captionList.Count - lastRangeIndex - 1);
        }

        /// <summary>
        /// Reads one code big-endian from input at start, one byte at a time up to four. After each
        /// byte it checks the code-space entries of exactly that length, and the first match
        /// returns the code with its byte count in bytesRead. Example: with entries (1 byte,
        /// 0x00..0x7F) and (2 bytes, 0x8000..0xFFFF), the bytes 0x81 0x40 fail after one byte and
        /// then return 0x8140 with bytesRead 2.
        /// </summary>
        internal int ExitTeltanex(byte[] input, int start, out int bytesRead)
        {
            int character = 0;
            // Near the end of the input fewer bytes are tried; if start is at or past the end, the
            // loop never runs.
            int width = Math.Min(input.Length - start, 4);

            for (int i = 0; i < width; i++)
            {
                character = (character << 8) | input[i + start];

                for (int j = 0; j < sessionCollection.Count; j++)
                {
                    if (sessionCollection[j].PrintStore == i + 1)
                    {
                        if (character >= sessionCollection[j].Attach && character <= sessionCollection[j].UpdateOptions)
                        {
                            bytesRead = i + 1;
                            return character;
                        }
                    }
                }
            }
            // With no match the caller still advances one byte, and code 0 is returned.
            bytesRead = 1;
            return 0;
        }

        /// <summary>
        /// Returns the single glyph index for a code, or -1. It binary-searches the sorted ranges,
        /// so UncheckAddin must have run; a code outside every range is passed down the SplitAspect
        /// chain.
        /// </summary>
        internal int AddSelection(int character)
        {
            int start = 0;
            int end = captionList.Count - 1;
            while (start <= end)
            {
                int mid = (start + end) >> 1;
                var glyphRange = captionList[mid];
                if (character < glyphRange.Attach)
                {
                    end = mid - 1;
                    continue;
                }
                else if (character > glyphRange.SelectProcess)
                {
                    start = mid + 1;
                    continue;
                }
                else
                {
                    // The code's offset within the range plus the range's start index. For
                    // sequential kinds this is the result itself; for pathMap it is a position in
                    // the table.
                    int index = character - glyphRange.Attach + glyphRange.ExtractStore;
                    if (glyphRange.SplitAspect == BuilderTree.pathMap)
                    {
                        if (index < 0 || index >= currentUrl.Count)
                        {
                            return -1;
                        }
                        return currentUrl[index];
                    }
                    else if (glyphRange.SplitAspect == BuilderTree.sessionCollection)
                    {
                        // A range of this kind maps to a list of indices, which a single-result
                        // lookup cannot return.
                        return -1;
                    }
                    else
                    {
                        return index;
                    }
                }
            }
            if (nextOptions != null)
            {
                return nextOptions.AddSelection(character);
            }
            return -1;
        }

        /// <summary>
        /// Works like AddSelection but writes into glyphs and returns how many it wrote, so one
        /// code can yield several indices. A return of 0 means no mapping or a glyphs array that is
        /// too short.
        /// </summary>
        internal int QuoteFile(int character, int[] glyphs)
        {
            int start = 0;
            int end = captionList.Count - 1;
            while (start <= end)
            {
                int mid = (start + end) >> 1;
                var glyphRange = captionList[mid];
                if (character < glyphRange.Attach)
                {
                    end = mid - 1;
                    continue;
                }
                else if (character > glyphRange.SelectProcess)
                {
                    start = mid + 1;
                    continue;
                }
                else
                {
                    int gid = character - glyphRange.Attach + glyphRange.ExtractStore;
                    if (glyphRange.SplitAspect == BuilderTree.pathMap)
                    {
                        if (gid < 0 || gid >= currentUrl.Count || glyphs.Length < 1)
                        {
                            return 0;
                        }
                        glyphs[0] = currentUrl[gid];
                        return 1;
                    }
                    else if (glyphRange.SplitAspect == BuilderTree.sessionCollection)
                    {
                        // For this kind ExtractStore points at a count entry with the indices
                        // after it, wherever the code sits inside the range. Example: table
                        // entries 2, 7, 9 starting at ExtractStore write 7 and 9 and return 2.
                        int index = glyphRange.ExtractStore;
                        if (index >= currentUrl.Count)
                        {
                            return 0;
                        }
                        int count = currentUrl[index];
                        // Rejects lists longer than the caller's array and lists that would run
                        // past the end of the table.
                        if (count > glyphs.Length || index + count >= currentUrl.Count)
                        {
                            return 0;
                        }
                        for (int i = 0; i < count; i++)
                        {
                            glyphs[i] = currentUrl[index + i + 1];
                        }
                        return count;
                    }
                    else
                    {
                        if (glyphs.Length < 1)
                        {
                            return 0;
                        }
                        glyphs[0] = gid;
                        return 1;
                    }
                }
            }
            // Falls back to the chained map, as AddSelection does.
            if (nextOptions != null)
            {
                return nextOptions.QuoteFile(character, glyphs);
            }
            return 0;
        }


        #region Static Entry

        /// <summary>
        /// Builds an identity map: one code-space entry built from notDef spanning 0..65535, and
        /// one run that resolves each code c to index c. SelectProcess gets a pair of InsertToolbox
        /// strings chosen by wide.
        /// </summary>
        internal static MemoryInvoker PublishDomain(bool wide, int notDef)
        {
            MemoryInvoker insert = new MemoryInvoker()
            {
                SelectProcess = ServerFactory.InsertToolbox(144) + (wide ? ServerFactory.InsertToolbox(166) : ServerFactory.InsertToolbox(163)),
                ExtractStore = wide
            };

            insert.InsertPlugin.Add(new PaneTree((ushort)notDef, 0, 65535));
            // The full span exceeds 16383, so CheckServer splits it into several pieces, each with
            // its index advanced to match its first code; UncheckAddin then sorts them for the
            // binary search.
            insert.UpdateEditor(0, 65535, 0);

            insert.UncheckAddin();

            return insert;
        }

        /// <summary>
        /// Builds a map from a PDF stream by reading it token by token through FormSite, using
        /// three flags to track which section is open. Section entries collect in cmapitems as
        /// (value, byte length) pairs and are turned into code-space entries or ranges once
        /// complete.
        /// </summary>
        internal static MemoryInvoker UnregisterAction(PdfCosStream stream)
        {
            MemoryInvoker char2glyph = new MemoryInvoker();
            char2glyph.ExtractStore = true;

            // Each token is read into this buffer, and read receives its byte length.
            byte[] buffer = new byte[16 * 1024]; //16KB
            bool rangebegin = false;
            bool incrementbegin = false;
            bool mapbegin = false;
            PdfBlockStream ds = stream.DecodedStream as PdfBlockStream;
            bool isend = false;
            int read = 0;
            int position = 0;
            var cmapitems = new ushort[128];
            FormSite Container = new FormSite(ds);
            ConnectionTree token = ConnectionTree.uriList;
            while (!isend)
            {
                // Reading stops on a negative length or on a token of the uriList kind.
                read = Container.ProcessPackage(buffer, out token);
                if (read < 0 || token == ConnectionTree.uriList)
                {
                    isend = true;
                    break;
                }
                // Keyword tokens are compared as trimmed UTF-8 text against strings from
                // ServerFactory.InsertToolbox. Each keyword opens or closes a section, and opening
                // one resets the entry position.
                string str = System.Text.Encoding.UTF8.GetString(buffer, 0, read).Trim();
                if (str == ServerFactory.InsertToolbox(169))
                {
                    mapbegin = true;
                    position = 0;
                    continue;
                }
                else if (str == ServerFactory.InsertToolbox(208))
                {
                    mapbegin = false;
                    continue;
                }
                else if (str == ServerFactory.InsertToolbox(243))
                {
                    rangebegin = true;
                    position = 0;
                    continue;
                }
                else if (str == ServerFactory.InsertToolbox(268))
                {
                    incrementbegin = true;
                    position = 0;
                    continue;
                }
                else if (str == ServerFactory.InsertToolbox(295))
                {
                    rangebegin = false;
                    continue;
                }
                else if (str == ServerFactory.InsertToolbox(316))
                {
                    incrementbegin = false;
                    continue;
                }

                if (mapbegin)
                {
                    // A code-space entry is two tokens, low then high. Once both are in, position
                    // is 4 and the entry is added with the low token's byte length as its code
                    // length; for example, the single bytes 0x00 and 0xFF give PaneTree(1, 0,
                    // 255).
                    cmapitems[position++] = FormatImage(buffer, read);
                    cmapitems[position++] = (ushort)read;

                    if (position == 4)
                    {
                        char2glyph.InsertPlugin.Add(new PaneTree(cmapitems[1], cmapitems[0], cmapitems[2]));
                        position = 0;
                        continue;
                    }
                }
                else if (rangebegin | incrementbegin)
                {
                    // Tokens of the reasonInitialized kind are decoded as raw big-endian bytes;
                    // any other token is read as decimal digits.
                    if (token == ConnectionTree.reasonInitialized)
                    {
                        cmapitems[position++] = FormatImage(buffer, read);
                    }
                    else
                    {
                        cmapitems[position++] = (ushort)UpdatePane(buffer, read);
                    }
                    cmapitems[position++] = (ushort)read;

                    // In the single-code section an entry is a code and an index, so it is
                    // complete after two tokens.
                    if (position == 4)
                    {
                        if (rangebegin)
                        {
                            char2glyph.CheckServer(cmapitems[0], cmapitems[0], BuilderTree.optionsDisposed, cmapitems[2]);
                            position = 0;
                        }
                        else if (!incrementbegin)
                        {
                            position = 0;
                        }
                    }
                    // In the run section an entry is first code, last code and starting index, so
                    // it is complete after three tokens.
                    if (position == 6)
                    {
                        if (incrementbegin)
                        {
                            char2glyph.CheckServer(cmapitems[0], cmapitems[2], BuilderTree.nextOptions, cmapitems[4]);
                        }
                        position = 0;
                    }
                }
            }

            // Sorting and merging happen once, after the whole stream has been read.
            char2glyph.UncheckAddin();
            return char2glyph;
        }

        /// <summary>
        /// Reads one whitespace-separated word from input into buffer, skipping leading spaces,
        /// tabs, CR and LF, and returns its length. It stops at the end of the stream, at the first
        /// whitespace after the word (which it consumes) or when the buffer is full.
        /// </summary>
        static int HideServer(System.IO.Stream input, byte[] buffer)
        {
            int length = 0;
            int character = 0;
            bool wordStart = false;
            while (length < buffer.Length)
            {
                character = input.ReadByte();
                if (character == -1)
                {
                    break;
                }

                if (character == 32 || character == 10 || character == 13 || character == 9)
                {
                    if (wordStart)
                        break;
                    else
                        continue;
                }

                buffer[length++] = (byte)character;
                wordStart = true;
            }

            return length;
        }

        /// <summary>
        /// Decodes a 1- or 2-byte big-endian value; for example, 0x12 0x34 gives 4660. Any other
        /// length gives 0.
        /// </summary>
        static ushort FormatImage(byte[] array, int length)
        {
            ushort result = 0;
            if (length == 1)
            {
                result = array[0];
            }
            else if (length == 2)
            {
                result = (ushort)(array[0] * 256 + array[1]);
            }

            return result;
        }

        /// <summary>
        /// Parses ASCII decimal digits with no sign or validation; for example, "305" gives 5 +
        /// 0*10 + 3*100 = 305.
        /// </summary>
        static int UpdatePane(byte[] array, int length)
        {
            int result = 0;
            int multiplier = 1;
            for (int i = length - 1; i >= 0; i--)
            {
                result += (array[i] - '0') * multiplier;
                multiplier *= 10;
            }
            return result;
        }

        /// <summary>
        /// Returns a built-in map for a registry name, or throws NotSupportedException for an
        /// unknown one. Several names share a builder, as the TestEditor, RemoveIcon, DeleteFile,
        /// TestAssembly and SortToolbar cases show.
        /// </summary>
        internal static MemoryInvoker CopyMenu(string registryName)
        {
            // The switch picks a case by the value BuildDockingPane computes for the name, and
            // each case then compares the full string, so a different name with the same value
            // falls through to the exception.
            switch (PackageEventArgs.BuildDockingPane(registryName))
            {
                case 4263314825:
                    if (registryName == ServerFactory.InsertToolbox(339))
                    {
                        return CloneQueue();
                    }
                    break;
                case 1582044006:
                    if (registryName == ServerFactory.InsertToolbox(372))
                    {
                        return OrderGroup();
                    }
                    break;
                case 2486247263:
                    if (registryName == ServerFactory.InsertToolbox(403))
                    {
                        return TestEditor();
                    }
                    break;
                case 2853211756:
                    if (registryName == ServerFactory.InsertToolbox(440))
                    {
                        return TestEditor();
                    }
                    break;
                case 2044433993:
                    if (registryName == ServerFactory.InsertToolbox(477))
                    {
                        return EnablePath();
                    }
                    break;
                case 670269791:
                    if (registryName == ServerFactory.InsertToolbox(514))
                    {
                        return ExtractRegistry();
                    }
                    break;
                case 727162453:
                    if (registryName == ServerFactory.InsertToolbox(539))
                    {
                        return RemoveIcon();
                    }
                    break;
                case 492275787:
                    if (registryName == ServerFactory.InsertToolbox(564))
                    {
                        return RemoveIcon();
                    }
                    break;
                case 1666120111:
                    if (registryName == ServerFactory.InsertToolbox(589))
                    {
                        return CloneTeltanex();
                    }
                    break;
                case 4276642653:
                    if (registryName == ServerFactory.InsertToolbox(616))
                    {
                        return ReduceAction();
                    }
                    break;
                case 2578414776:
                    if (registryName == ServerFactory.InsertToolbox(645))
                    {
                        return ShowCommand();
                    }
                    break;
                case 3515917100:
                    if (registryName == ServerFactory.InsertToolbox(676))
                    {
                        return NavigatePage();
                    }
                    break;
                case 3885024718:
                    if (registryName == ServerFactory.InsertToolbox(703))
                    {
                        return TestAssistant();
                    }
                    break;
                case 665989503:
                    if (registryName == ServerFactory.InsertToolbox(730))
                    {
                        return OpenMenuItem();
                    }
                    break;
                case 2616882323:
                    if (registryName == ServerFactory.InsertToolbox(759))
                    {
                        return DeleteFile();
                    }
                    break;
                case 2331790659:
                    if (registryName == ServerFactory.InsertToolbox(780))
                    {
                        return DeleteFile();
                    }
                    break;
                case 858053874:
                    if (registryName == ServerFactory.InsertToolbox(803))
                    {
                        return TestAssembly();
                    }
                    break;
                case 1160051016:
                    if (registryName == ServerFactory.InsertToolbox(820))
                    {
                        return TestAssembly();
                    }
                    break;
                case 119755987:
                    if (registryName == ServerFactory.InsertToolbox(837))
                    {
                        return HideRegistry();
                    }
                    break;
                case 623084557:
                    if (registryName == ServerFactory.InsertToolbox(858))
                    {
                        return IncreaseProcess();
                    }
                    break;
                case 3000590789:
                    if (registryName == ServerFactory.InsertToolbox(879))
                    {
                        return SortToolbar();
                    }
                    break;
                case 3302587931:
                    if (registryName == ServerFactory.InsertToolbox(908))
                    {
                        return AttachView();
                    }
                    break;
                case 812699211:
                    if (registryName == ServerFactory.InsertToolbox(937))
                    {
                        return CheckDomain();
                    }
                    break;
                case 447284496:
                    if (registryName == ServerFactory.InsertToolbox(972))
                    {
                        return SortToolbar();
                    }
                    break;
                case 1841403943:
                    if (registryName == ServerFactory.InsertToolbox(1003))
                    {
                        return DisconnectRegistry();
                    }
                    break;
                case 1142403802:
                    if (registryName == ServerFactory.InsertToolbox(1028))
                    {
                        return ExitRegistry();
                    }
                    break;
                case 927157739:
                    if (registryName == ServerFactory.InsertToolbox(1049))
                    {
                        return UpdateTeltanex();
                    }
                    break;
                case 100171260:
                    if (registryName == ServerFactory.InsertToolbox(1074))
                    {
                        return ExtractTreeNode();
                    }
                    break;
                case 3667469633:
                    if (registryName == ServerFactory.InsertToolbox(1103))
                    {
                        return SortDeployment();
                    }
                    break;
            }

            // Reached for every name not matched above, including a name whose computed value
            // matches but whose string does not.
            throw new NotSupportedException(ServerFactory.InsertToolbox(1130) + registryName + ServerFactory.InsertToolbox(1149));
        }
        #endregion
    }
}
