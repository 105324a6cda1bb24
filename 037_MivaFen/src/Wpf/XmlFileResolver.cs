/*
 * Maps multi-byte input codes to 16-bit results through sets of ranges. DisposePane first splits
 * byte sequences into codes by matching them against ranges qualified by byte count. SortEditor
 * and PrintPage then binary-search sorted range entries for each code, falling back to a chained
 * resolver when no entry covers it. Entries are added with UncheckStore or ReplaceForm and must be
 * compacted by InsertForm before lookup; InsertForm sorts them, merges adjacent ones and moves
 * non-consecutive results into a shared ushort pool. Resolvers are built from a parsed token
 * stream (TestContext), as an identity map (UncheckDatabase), or by name (FormatQueue).
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#pragma warning disable 1591

namespace MivaFen.Wpf
{
    internal partial class XmlFileResolver
    {
        /// <summary>
        /// Name text; UncheckDatabase builds it from two joined strings, and otherwise it is only
        /// stored and returned.
        /// </summary>
        private string userDataAvailable;

        /// <summary>
        /// Fallback resolver: SortEditor and PrintPage pass a code to it when no local entry covers
        /// the code, so a chain ends where this is null.
        /// </summary>
        private XmlFileResolver userDataInitialized;

        /// <summary>
        /// Flag set by both factory methods; nothing in this class reads it.
        /// </summary>
        private bool valuesAvailable;

        /// <summary>
        /// Ranges that DisposePane tests after each byte to decide how many bytes make up one code.
        /// </summary>
        private List<PackageLoader> colorHandle;

        /// <summary>
        /// Range entries searched by SortEditor and PrintPage; the searches assume the sorted order
        /// that InsertForm leaves them in.
        /// </summary>
        private List<MethodSite> timerDisposed;

        /// <summary>
        /// Shared pool of results: valuesAvailable entries index it by RegisterQueue plus the
        /// code's offset, and colorHandle entries point at a count followed by that many values.
        /// </summary>
        private List<ushort> activePath;

        /// <summary>
        /// All three lists start empty, and the getters below return these same instances, so
        /// callers add to them directly.
        /// </summary>
        internal XmlFileResolver()
        {
            colorHandle = new List<PackageLoader>();
            timerDisposed = new List<MethodSite>();
            activePath = new List<ushort>();
        }

        internal string TestAssembly
        {

            get { return userDataAvailable; }

            set { userDataAvailable = value; }

        }

        internal XmlFileResolver LoadDomain
        {

            get { return userDataInitialized; }

            set { userDataInitialized = value; }

        }

        internal bool RegisterQueue
        {

            get { return valuesAvailable; }

            set { valuesAvailable = value; }

        }

        /// <summary>
        /// Returns the live list rather than a copy; UncheckDatabase and TestContext add ranges
        /// through it.
        /// </summary>
        internal List<PackageLoader> ProcessBuilder
        {

            get { return colorHandle; }

        }

        internal List<MethodSite> JoinReference
        {

            get { return timerDisposed; }

        }

        internal List<ushort> OpenAddin
        {

            get { return activePath; }

        }

        /// <summary>
        /// Appends one result to the pool but refuses once it holds 65536 values, so every index
        /// fits a ushort, which the cast of Count - 2 in InsertForm relies on; a false return makes
        /// InsertForm keep the entry separate instead of merging it.
        /// </summary>
        private bool EnableMethod(ushort value)
        {
            if (activePath.Count >= 65536)
            {
                return false;
            }
            activePath.Add(value);
            return true;
        }

        internal void UncheckStore(ushort start, ushort end, EditorEventArgs kind, ushort target)
        {

            // Reversed ranges are dropped without adding anything.
            if (start > end) { return; }

            // Keeps each entry's stored span within 16383 by splitting recursively, and the second
            // half's target advances by the same 16383 so codes keep their offset from the target.
            // Example: 0..40000 with target 100 gives 0..16383 with target 100, then 16383..40000
            // with target 16483, which splits again into 16383..32766 and 32766..40000 with target
            // 32866.
            if (end - start > 16383)
            {
                UncheckStore(start, (ushort)(start + 16383), kind, target);
                UncheckStore((ushort)(start + 16383), end, kind, (ushort)(target + 16383));
                return;
            }
            // Stores the span end - start, not the end itself.
            MethodSite site = new MethodSite { FindView = start, EnableNetwork = (ushort)(end - start), LoadDomain = kind, RegisterQueue = target };
            timerDisposed.Add(site);
        }

        internal void ReplaceForm(ushort start, ushort end, ushort target)
        {
            // A single code (start equal to end) gets the default kind and anything wider gets
            // userDataAvailable; in both cases lookup returns target plus the code's offset from
            // start.
            UncheckStore(start, end, end - start == 0 ? default(EditorEventArgs) : EditorEventArgs.userDataAvailable, target);
        }

        internal void InsertForm()
        {
            // Fewer than two entries leaves nothing to merge.
            if (timerDisposed.Count <= 1) { return; }
            // Sorting must come first because the merge compares only the last kept entry with the
            // next one.
            timerDisposed.Sort(MethodSite.ProcessBuilder);
            // write indexes the last kept entry and read the candidate; the list is compacted in
            // place and trimmed after the loop.
            int write = 0, read = 1;
            while (read < timerDisposed.Count)
            {
                MethodSite second = timerDisposed[read];
                // colorHandle entries carry a value list rather than a run, so they are always
                // kept separate.
                if (second.LoadDomain == EditorEventArgs.colorHandle)
                {
                    timerDisposed[write += 1] = timerDisposed[read];
                }
                else if (timerDisposed[write].TestAssembly + 1 != timerDisposed[read].FindView)
                {
                    // A gap between the kept entry's last code and the candidate's first code
                    // rules out merging.
                    timerDisposed[write += 1] = timerDisposed[read];
                }
                else if (timerDisposed[write].TestAssembly - timerDisposed[write].FindView + timerDisposed[write].RegisterQueue + 1 == timerDisposed[read].RegisterQueue)
                {
                    // Adjacent, and the candidate's target continues the kept entry's results by
                    // one, so the two become one run while the combined span stays within 16383.
                    // Example: 10→50 and 11→51 give 10 - 10 + 50 + 1 = 51, so the kept entry
                    // becomes userDataInitialized with span 1 and code 11 resolves to 51.
                    if ((timerDisposed[write].LoadDomain == default(EditorEventArgs) ||
                        timerDisposed[write].LoadDomain == EditorEventArgs.userDataInitialized) &&
                        timerDisposed[read].TestAssembly - timerDisposed[write].FindView <= 16383)
                    {
                        timerDisposed[write].LoadDomain = EditorEventArgs.userDataInitialized;
                        timerDisposed[write].EnableNetwork = (ushort)(timerDisposed[read].TestAssembly - timerDisposed[write].FindView);
                    }
                    else if (timerDisposed[write].LoadDomain == EditorEventArgs.valuesAvailable &&
                        timerDisposed[read].LoadDomain == default(EditorEventArgs) &&
                        timerDisposed[read].TestAssembly - timerDisposed[write].FindView <= 16383)
                    {
                        // A pool-backed entry absorbs the next default entry by appending that
                        // entry's target to the pool and widening its own span.
                        if (this.EnableMethod(timerDisposed[read].RegisterQueue))
                        {
                            timerDisposed[write].EnableNetwork = (ushort)(timerDisposed[read].TestAssembly - timerDisposed[write].FindView);
                        }
                        else
                        {
                            // Pool full: the candidate stays a separate entry.
                            timerDisposed[write += 1] = timerDisposed[read];
                        }
                    }
                    else
                    {
                        timerDisposed[write += 1] = timerDisposed[read];
                    }
                }
                else
                {
                    // Adjacent but with non-consecutive results: two default entries become one
                    // pool-backed entry holding both targets. Example: 10→50 and 11→70 with an
                    // empty pool push 50 and 70, set RegisterQueue to 0 and span to 1, so code 11
                    // resolves to pool[1] = 70.
                    if (timerDisposed[write].LoadDomain == default(EditorEventArgs) &&
                        timerDisposed[read].LoadDomain == default(EditorEventArgs))
                    {
                        if (EnableMethod(timerDisposed[write].RegisterQueue) && EnableMethod(timerDisposed[read].RegisterQueue))
                        {
                            timerDisposed[write].LoadDomain = EditorEventArgs.valuesAvailable;
                            timerDisposed[write].EnableNetwork = (ushort)(timerDisposed[read].TestAssembly - timerDisposed[write].FindView);
                            // Count - 2 is the index of the first of the two values just pushed.
                            timerDisposed[write].RegisterQueue = (ushort)(activePath.Count - 2);
                        }
                        else
                        {
                            timerDisposed[write += 1] = timerDisposed[read];
                        }
                    }
                    else if (timerDisposed[write].LoadDomain == EditorEventArgs.valuesAvailable &&
                        timerDisposed[read].LoadDomain == default(EditorEventArgs) &&
                        timerDisposed[read].TestAssembly - timerDisposed[write].FindView <= 16383)
                    {
                        // Same absorption as in the consecutive case above.
                        if (EnableMethod(timerDisposed[read].RegisterQueue))
                        {
                            timerDisposed[write].EnableNetwork = (ushort)(timerDisposed[read].TestAssembly - timerDisposed[write].FindView);
                        }
                        else
                        {
                            timerDisposed[write += 1] = timerDisposed[read];
                        }
                    }
                    else
                    {
                        timerDisposed[write += 1] = timerDisposed[read];
                    }
                }

                ++read;
            }
            // Everything after the last kept entry is left over from compaction.
            timerDisposed.RemoveRange(write + 1, timerDisposed.Count - write - 1);
        }

        /// <summary>
        /// Reads up to four bytes big-endian from offset, and after each byte checks ranges whose
        /// SortOutline equals the number of bytes read so far; the first range whose
        /// FindView..EnableNetwork holds the code returns it, with the byte count in length.
        /// Example: bytes 0x12 0x34 with only a two-byte range 0x0000..0xFFFF miss after one byte
        /// and return 0x1234 with length 2. With no match or no bytes left, it returns 0 with
        /// length 1.
        /// </summary>
        internal int DisposePane(byte[] data, int offset, out int length)
        {
            int code = 0;
            int count = Math.Min(data.Length - offset, 4);
            int index = 0;
            while (index < count)
            {
                code = code << 8 | data[index + offset];
                for (int i = 0; i < colorHandle.Count; ++i)
                {
                    if (colorHandle[i].SortOutline == index + 1)
                    {
                        if (code >= colorHandle[i].FindView)
                        {
                            if (code <= colorHandle[i].EnableNetwork)
                            {
                                length = index + 1;
                                return code;
                            }
                        }
                    }
                }
                ++index;
            }
            length = 1;
            return 0;
        }

        /// <summary>
        /// Binary search for the entry whose FindView..TestAssembly holds code; the result is
        /// code's offset into the entry plus RegisterQueue, looked up in the pool for
        /// valuesAvailable entries. colorHandle entries give -1 here because they hold several
        /// values, which only PrintPage returns.
        /// </summary>
        internal int SortEditor(int code)
        {
            int low = 0, high = timerDisposed.Count - 1;
            while (low <= high)
            {
                int middle = (low + high) >> 1;

                if (code < timerDisposed[middle].FindView)
                {
                    high = middle - 1;
                    continue;
                }
                if (code > timerDisposed[middle].TestAssembly)
                {
                    low = middle + 1;
                    continue;
                }
                int target = code - timerDisposed[middle].FindView + timerDisposed[middle].RegisterQueue;
                if (timerDisposed[middle].LoadDomain == EditorEventArgs.valuesAvailable)
                {
                    return OpenAddin[target];
                }
                if (timerDisposed[middle].LoadDomain == EditorEventArgs.colorHandle)
                {
                    return -1;
                }
                return target;
            }
            // Not found locally: the chained resolver decides, or -1 when there is none.
            if (LoadDomain != null) return LoadDomain.SortEditor(code);
            return -1;
        }

        /// <summary>
        /// Same search as SortEditor, but it writes the results into values and returns how many
        /// there are; the array must be large enough for the longest colorHandle list.
        /// </summary>
        internal int PrintPage(int code, int[] values)
        {
            int low = 0, high = timerDisposed.Count - 1;
            while (low <= high)
            {
                int middle = (low + high) >> 1;

                if (code < timerDisposed[middle].FindView)
                {
                    high = middle - 1;
                    continue;
                }
                if (code > timerDisposed[middle].TestAssembly)
                {
                    low = middle + 1;
                    continue;
                }
                int target = code - timerDisposed[middle].FindView + timerDisposed[middle].RegisterQueue;
                if (timerDisposed[middle].LoadDomain == EditorEventArgs.valuesAvailable)
                {
                    values[0] = OpenAddin[target];
                    return 1;
                }
                if (timerDisposed[middle].LoadDomain == EditorEventArgs.colorHandle)
                {
                    // RegisterQueue points at a count in the pool followed by that many values;
                    // the code's offset inside the entry is not used, so every code in the entry
                    // gets the same list.
                    int start = timerDisposed[middle].RegisterQueue;
                    for (int i = 0; i < OpenAddin[start]; i++)
                    {
                        values[i] = OpenAddin[start + i + 1];
                    }
                    return OpenAddin[start];
                }
                values[0] = target;
                return 1;
            }
            // With no entry and no fallback it returns 0 results and leaves values unchanged.
            if (this.userDataInitialized != null) { return this.userDataInitialized.PrintPage(code, values); }
            return 0;
        }

        /// <summary>
        /// Builds an identity map over all 16-bit codes: one range of codeLength bytes spanning
        /// 0..65535, plus ReplaceForm(0, 65535, 0). UncheckStore cuts that mapping into pieces
        /// whose target always equals their start, so code c resolves to c.
        /// </summary>
        internal static XmlFileResolver UncheckDatabase(bool flag, int codeLength)
        {
            XmlFileResolver resolver = new XmlFileResolver();
            // The name joins a common prefix with one of two suffixes chosen by flag.
            resolver.TestAssembly = VectorContext.CloneMenu(606322) + (flag ? VectorContext.CloneMenu(31158) : VectorContext.CloneMenu(127353));
            resolver.RegisterQueue = flag;
            resolver.ProcessBuilder.Add(new PackageLoader((ushort)codeLength, 0, ushort.MaxValue));
            resolver.ReplaceForm(0, ushort.MaxValue, 0);
            resolver.InsertForm();
            return resolver;
        }

        /// <summary>
        /// Parses a decoded stream token by token. Six marker tokens switch between three sections
        /// (range declarations, single mappings and range mappings), and entering a section resets
        /// the slot counter. Each token fills two slots in values: its value, then its byte length.
        /// </summary>
        internal static XmlFileResolver TestContext(PdfCosStream stream)
        {
            XmlFileResolver resolver = new XmlFileResolver();
            resolver.RegisterQueue = true;
            byte[] buffer = new byte[16384];
            bool inSingles = false;
            bool inRanges = false;
            bool inSpaces = false;
            // The as cast yields null when the decoded stream is not a PdfBlockStream.
            PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;
            bool done = false;
            int length = 0, count = 0;
            ushort[] values = new ushort[128];
            StoreSite reader = new StoreSite(blockStream);
            TreeNodeDictionary tokenKind = TreeNodeDictionary.optionsCount;
            while (!done)
            {
                length = reader.JoinReference(buffer, out tokenKind);
                // A negative length or the optionsCount kind ends parsing.
                if (length < 0 || tokenKind == TreeNodeDictionary.optionsCount)
                {
                    done = true;
                    break;
                }
                string token = Encoding.UTF8.GetString(buffer, 0, length).Trim();
                if (token == VectorContext.CloneMenu(606341))
                {
                    inSpaces = true;
                    count = 0;
                    continue;
                }
                if (token == VectorContext.CloneMenu(606380))
                {
                    inSpaces = false;
                    continue;
                }
                if (token == VectorContext.CloneMenu(606415))
                {
                    inSingles = true;
                    count = 0;
                    continue;
                }
                if (token == VectorContext.CloneMenu(606440))
                {
                    inRanges = true;
                    count = 0;
                    continue;
                }
                if (token == VectorContext.CloneMenu(606467))
                {
                    inSingles = false;
                    continue;
                }
                if (token == VectorContext.CloneMenu(606488))
                {
                    inRanges = false;
                    continue;
                }
                if (inSpaces)
                {
                    // Two tokens make one declaration: the low bound's value and length, then the
                    // high bound's. For example, one-byte tokens 0x00 and 0x80 fill {0, 1, 128, 1}
                    // and pass (1, 0, 128) to PackageLoader.
                    values[count++] = SortAction(buffer, length);
                    values[count++] = (ushort)length;
                    if (count == 4)
                    {
                        resolver.ProcessBuilder.Add(new PackageLoader(values[1], values[0], values[2]));
                        count = 0;
                    }
                    continue;
                }
                if (inSingles || inRanges)
                {
                    // wrapperLength tokens are raw bytes read big-endian by SortAction; any other
                    // token is read as decimal digits, and the cast keeps only the low 16 bits.
                    if (tokenKind == TreeNodeDictionary.wrapperLength)
                    {
                        values[count++] = SortAction(buffer, length);
                    }
                    else
                    {
                        values[count++] = (ushort)ReplaceBuilder(buffer, length);
                    }
                    values[count++] = (ushort)length;
                    if (count == 4)
                    {
                        // A single mapping is complete after two tokens: source code values[0] and
                        // target values[2].
                        if (inSingles)
                        {
                            resolver.UncheckStore(values[0], values[0], EditorEventArgs.userDataAvailable, values[2]);
                            count = 0;
                        }
                        else if (inRanges == false)
                        {
                            count = 0;
                        }
                    }
                    // A range mapping is complete after three tokens: first code, last code, then
                    // the target of the first code. Example: 0x20, 0x7E and 1 map 0x20..0x7E onto
                    // 1..95.
                    if (count == 6)
                    {
                        if (inRanges)
                        {
                            resolver.UncheckStore(values[0], values[2], EditorEventArgs.userDataInitialized, values[4]);
                        }
                        count = 0;
                    }
                    continue;
                }
            }
            // The entries must be sorted and merged before the lookups can use them.
            resolver.InsertForm();
            return resolver;
        }

        /// <summary>
        /// Reads one whitespace-delimited token: leading spaces, tabs, CR and LF are skipped, and
        /// reading stops at the next such byte, at end of stream or when the buffer is full. It
        /// returns the byte count, which is 0 if only whitespace remained.
        /// </summary>
        private static int PrintToolbar(Stream stream, byte[] buffer)
        {
            int count = 0, value = 0;
            bool started = false;
            while (count < buffer.Length)
            {
                value = stream.ReadByte();
                if (value == -1) { break; }
                if (value == 32 || value == 10 || value == 13 || value == 9)
                {
                    if (started) { break; }
                    continue;
                }
                buffer[count++] = (byte)value;
                started = true;
            }
            return count;
        }

        /// <summary>
        /// Big-endian value of a one- or two-byte token, e.g. 0x01 0x02 gives 258; any other length
        /// gives 0.
        /// </summary>
        private static ushort SortAction(byte[] data, int length)
        {
            ushort value = 0;
            if (length == 1)
            {
                value = data[0];
            }
            else if (length == 2)
            {
                value = (ushort)(256 * data[0] + data[1]);
            }
            return value;
        }

        /// <summary>
        /// Reads ASCII decimal digits from the last one backwards with a growing factor, e.g. 123
        /// gives 3 + 20 + 100. Bytes are not checked to be digits, and length 0 gives 0.
        /// </summary>
        private static int ReplaceBuilder(byte[] data, int length)
        {
            int value = 0, factor = 1;
            for (int i = length - 1; i >= 0; i--)
            {
                value += (data[i] - 48) * factor;
                factor *= 10;
            }
            return value;
        }

        /// <summary>
        /// Selects a builder by exact name match, with several names sharing one builder; an
        /// unknown name throws NotSupportedException with the name inside the message.
        /// </summary>
        internal static XmlFileResolver FormatQueue(string name)
        {
            XmlFileResolver resolver = null;
            if (name == VectorContext.CloneMenu(606511))
            {
                resolver = SortPackage();
            }
            else if (name == VectorContext.CloneMenu(606254))
            {
                resolver = IncreaseFunction();
            }
            else if (name == VectorContext.CloneMenu(606285) || name == VectorContext.CloneMenu(606575))
            {
                resolver = BuildBuilder();
            }
            else if (name == VectorContext.CloneMenu(606612))
            {
                resolver = InsertAction();
            }
            else if (name == VectorContext.CloneMenu(606649))
            {
                resolver = CloneNetwork();
            }
            else if (name == VectorContext.CloneMenu(606674) || name == VectorContext.CloneMenu(606699))
            {
                resolver = SortTextFile();
            }
            else if (name == VectorContext.CloneMenu(606774))
            {
                resolver = TestPackage();
            }
            else if (name == VectorContext.CloneMenu(70713))
            {
                resolver = DeployTreeNode();
            }
            else if (name == VectorContext.CloneMenu(606544))
            {
                resolver = RebuildPartition();
            }
            else if (name == VectorContext.CloneMenu(70742))
            {
                resolver = UncheckAddin();
            }
            else if (name == VectorContext.CloneMenu(606801))
            {
                resolver = OpenMenu();
            }
            else if (name == VectorContext.CloneMenu(606828))
            {
                resolver = HideServer();
            }
            else if (name == VectorContext.CloneMenu(606915) || name == VectorContext.CloneMenu(606999))
            {
                resolver = ChangeFunction();
            }
            else if (name == VectorContext.CloneMenu(607022) || name == VectorContext.CloneMenu(607039))
            {
                resolver = UncheckSymbol();
            }
            else if (name == VectorContext.CloneMenu(606936))
            {
                resolver = GenerateComponent();
            }
            else if (name == VectorContext.CloneMenu(606957))
            {
                resolver = DeleteBookmark();
            }
            else if (name == VectorContext.CloneMenu(70626) || name == VectorContext.CloneMenu(70655))
            {
                resolver = OrderEmulator();
            }
            else if (name == VectorContext.CloneMenu(606857))
            {
                resolver = RemoveResource();
            }
            else if (name == VectorContext.CloneMenu(607056))
            {
                resolver = QuoteBitmap();
            }
            else if (name == VectorContext.CloneMenu(606724))
            {
                resolver = CloseBuilder();
            }
            else if (name == VectorContext.CloneMenu(606978))
            {
                resolver = OrderMenu();
            }
            else if (name == VectorContext.CloneMenu(606749))
            {
                resolver = EditSolution();
            }
            else if (name == VectorContext.CloneMenu(606886))
            {
                resolver = UncheckMenu();
            }
            else if (name == VectorContext.CloneMenu(70686))
            {
                resolver = EnableTreeNode();
            }
            else
            {
                throw new NotSupportedException(VectorContext.CloneMenu(607091) + name + VectorContext.CloneMenu(607110));
            }
            return resolver;
        }
    }
}
