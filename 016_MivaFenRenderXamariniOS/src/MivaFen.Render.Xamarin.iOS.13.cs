/*
 * Builds and queries a table that maps integer codes to values. Byte-length ranges (FormDesigner)
 * decide how many input bytes form one code. Sorted range entries (AspectOptions) give each code a
 * value: directly by offset, through a shared ushort pool, or as a list of several values. Entries
 * are added through PublishConnection or DisposeProject, by RegisterConnection for a one-to-one
 * table, or by RemoveIcon from the tokens of a stream. AddActivity must then sort and merge them,
 * because SaveAssistant and Connect binary-search the list and fall back to the EditPage table
 * when no entry matches.
 */
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;
using CoreGraphics;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class DiskManager
    {
        /// <summary>
        /// Name exposed through AttachView; RegisterConnection builds it from
        /// DiskCollection.ToggleOptions strings.
        /// </summary>
        private string syncObjectCollection;

        /// <summary>
        /// Fallback table that SaveAssistant and Connect ask when no entry of this table covers the
        /// code; null ends the chain.
        /// </summary>
        private DiskManager nodeInitialized;

        /// <summary>
        /// Flag exposed as SplitDirectory; RemoveIcon always sets it true, and RegisterConnection
        /// sets it from its argument.
        /// </summary>
        private bool categoryToken;

        /// <summary>
        /// Byte-length ranges that HideBitmap checks to decide how many input bytes make one code.
        /// </summary>
        private List<FormDesigner> userDataEnabled;

        /// <summary>
        /// Range entries; they must be sorted and compacted by AddActivity before SaveAssistant or
        /// Connect search them.
        /// </summary>
        private List<AspectOptions> optionsInstance;

        /// <summary>
        /// Shared ushort pool. Pool-kind entries (PathContext.categoryToken) index their per-code
        /// values here, and list-kind entries (PathContext.userDataEnabled) point at what Connect
        /// reads as a count followed by that many values.
        /// </summary>
        private List<ushort> nextVersion;

        internal string AttachView
        {
            get
            {
                return this.syncObjectCollection;
            }
            set
            {
                this.syncObjectCollection = value;
            }
        }

        internal DiskManager EditPage
        {
            get
            {
                return this.nodeInitialized;
            }
            set
            {
                this.nodeInitialized = value;
            }
        }

        internal bool SplitDirectory
        {
            get
            {
                return this.categoryToken;
            }
            set
            {
                this.categoryToken = value;
            }
        }

        /// <summary>
        /// Get-only, so callers add to the list itself, as RegisterConnection and RemoveIcon do.
        /// </summary>
        internal List<FormDesigner> JoinDeployment
        {
            get
            {
                return this.userDataEnabled;
            }
        }

        /// <summary>
        /// Exposes the live entry list; anything added here directly skips the span splitting done
        /// by PublishConnection and still needs AddActivity before lookups.
        /// </summary>
        internal List<AspectOptions> ListDirectory
        {
            get
            {
                return this.optionsInstance;
            }
        }

        internal List<ushort> DetachAspect
        {
            get
            {
                return this.nextVersion;
            }
        }

        /// <summary>
        /// All three lists start empty and EditPage stays null, so a lookup with no match returns
        /// -1 or 0.
        /// </summary>
        internal DiskManager()
        {
            this.userDataEnabled = new List<FormDesigner>();
            this.optionsInstance = new List<AspectOptions>();
            this.nextVersion = new List<ushort>();
        }

        /// <summary>
        /// Appends a value to the pool unless it already holds 65536 values, so every pool index
        /// still fits the ushort offset an entry stores; false makes AddActivity keep the entry
        /// unmerged instead.
        /// </summary>
        private bool ListRegistry(ushort syncObjectCollection)
        {
            if (this.nextVersion.Count >= 65536)
            {
                return false;
            }
            this.nextVersion.Add(syncObjectCollection);
            return true;
        }

        /// <summary>
        /// Adds one entry for codes start..end with the given kind and first value, storing start
        /// in ChangeDatabase and end minus start in RebuildPackage.
        /// </summary>
        internal void PublishConnection(ushort syncObjectCollection, ushort nodeInitialized, PathContext categoryToken, ushort userDataEnabled)
        {
            // A reversed span is ignored without error.
            if (syncObjectCollection > nodeInitialized)
            {
                return;
            }
            // Spans wider than 16383 are split in two, and each half is handled again, with the
            // second half's value advanced by 16383 so codes keep their offsets. For example,
            // start 100, end 20000 and value 5 give 100..16483 with value 5 and 16483..20000 with
            // value 16388. The split only runs when start + 16383 is below end, so the ushort
            // casts of the code cannot wrap.
            if ((int)(nodeInitialized - syncObjectCollection) > 16383)
            {
                this.PublishConnection(syncObjectCollection, (ushort)(syncObjectCollection + 16383), categoryToken, userDataEnabled);
                this.PublishConnection((ushort)(syncObjectCollection + 16383), nodeInitialized, categoryToken, (ushort)(userDataEnabled + 16383));
                return;
            }
            AspectOptions modelContainer = new AspectOptions();
            modelContainer.ChangeDatabase = syncObjectCollection;
            // Length is at most 16383 here; a single code stores 0.
            modelContainer.RebuildPackage = (ushort)(nodeInitialized - syncObjectCollection);
            modelContainer.EditPage = categoryToken;
            modelContainer.SplitDirectory = userDataEnabled;
            this.optionsInstance.Add(modelContainer);
        }

        /// <summary>
        /// Maps start..end to values counting up from the given value. It uses kind nodeInitialized
        /// when the span covers more than one code and kind syncObjectCollection for a single code,
        /// so (7, 7, 40) makes a single entry mapping 7 to 40.
        /// </summary>
        internal void DisposeProject(ushort syncObjectCollection, ushort nodeInitialized, ushort categoryToken)
        {
            ushort num = syncObjectCollection;
            ushort num2 = nodeInitialized;
            PathContext pathToken;
            if (nodeInitialized - syncObjectCollection != 0)
            {
                pathToken = PathContext.nodeInitialized;
            }
            else
            {
                pathToken = PathContext.syncObjectCollection;
            }
            this.PublishConnection(num, num2, pathToken, categoryToken);
        }

        /// <summary>
        /// Sorts the entries with AspectOptions.JoinDeployment, then compacts them in place. num
        /// marks the last kept entry and num2 scans the rest; each scanned entry is either merged
        /// into entry num or copied to the next free slot.
        /// </summary>
        internal void AddActivity()
        {
            // Zero or one entry needs neither sorting nor merging.
            if (this.optionsInstance.Count <= 1)
            {
                return;
            }
            this.optionsInstance.Sort(new Comparison<AspectOptions>(AspectOptions.JoinDeployment));
            int num = 0;
            int num2 = 1;
            AspectOptions aspectOptions = this.optionsInstance[num2];
            for (; num2 < this.optionsInstance.Count; num2++)
            {
                aspectOptions = this.optionsInstance[num2];
                // List-kind entries are never merged; they are copied forward unchanged.
                if (aspectOptions.EditPage == PathContext.userDataEnabled)
                {
                    this.optionsInstance[++num] = this.optionsInstance[num2];
                }
                else if (this.optionsInstance[num].AttachView + 1 == this.optionsInstance[num2].ChangeDatabase)
                {
                    // Reached only when the scanned entry starts right after the kept entry's
                    // AttachView. This test asks whether its value continues the kept run: kept
                    // 10..12 with values from 50 and a next entry at 13 with value 53 continues
                    // (12 - 10 + 50 + 1), while value 70 does not.
                    if (this.optionsInstance[num].AttachView - this.optionsInstance[num].ChangeDatabase + this.optionsInstance[num].SplitDirectory + 1 == this.optionsInstance[num2].SplitDirectory)
                    {
                        // A single or range entry grows into a range over both spans while the
                        // total stays within 16383, the same limit PublishConnection keeps; the
                        // scanned entry is then dropped.
                        if ((this.optionsInstance[num].EditPage == PathContext.syncObjectCollection || this.optionsInstance[num].EditPage == PathContext.nodeInitialized) && this.optionsInstance[num2].AttachView - this.optionsInstance[num].ChangeDatabase <= 16383)
                        {
                            this.optionsInstance[num].EditPage = PathContext.nodeInitialized;
                            this.optionsInstance[num].RebuildPackage = (ushort)(this.optionsInstance[num2].AttachView - this.optionsInstance[num].ChangeDatabase);
                            continue;
                        }
                        // A pool entry absorbs a following single code by appending that code's
                        // value to the pool, under the same span limit; if the pool is full, the
                        // scanned entry is kept on its own.
                        if (this.optionsInstance[num].EditPage == PathContext.categoryToken && this.optionsInstance[num2].EditPage == PathContext.syncObjectCollection && this.optionsInstance[num2].AttachView - this.optionsInstance[num].ChangeDatabase <= 16383)
                        {
                            if (this.ListRegistry(this.optionsInstance[num2].SplitDirectory))
                            {
                                this.optionsInstance[num].RebuildPackage = (ushort)(this.optionsInstance[num2].AttachView - this.optionsInstance[num].ChangeDatabase);
                                continue;
                            }
                            this.optionsInstance[++num] = this.optionsInstance[num2];
                            continue;
                        }
                        // Any other pair that continues the run stays separate.
                        this.optionsInstance[++num] = this.optionsInstance[num2];
                    }
                    else
                    {
                        // Two adjacent single codes with unrelated values become one pool entry.
                        // Both values go to the pool, and the kept entry gets length 1 and points
                        // at the first of them, so 10→50 and 11→70 leave 50 and 70 at pool offsets
                        // Count-2 and Count-1.
                        if (this.optionsInstance[num].EditPage == PathContext.syncObjectCollection && this.optionsInstance[num2].EditPage == PathContext.syncObjectCollection)
                        {
                            if (this.ListRegistry(this.optionsInstance[num].SplitDirectory) && this.ListRegistry(this.optionsInstance[num2].SplitDirectory))
                            {
                                this.optionsInstance[num].EditPage = PathContext.categoryToken;
                                this.optionsInstance[num].RebuildPackage = (ushort)(this.optionsInstance[num2].AttachView - this.optionsInstance[num].ChangeDatabase);
                                this.optionsInstance[num].SplitDirectory = (ushort)(this.nextVersion.Count - 2);
                                continue;
                            }
                            this.optionsInstance[++num] = this.optionsInstance[num2];
                            continue;
                        }
                        // A pool entry followed by a single code takes that code's value the same
                        // way as when the run continues.
                        if (this.optionsInstance[num].EditPage == PathContext.categoryToken && this.optionsInstance[num2].EditPage == PathContext.syncObjectCollection && this.optionsInstance[num2].AttachView - this.optionsInstance[num].ChangeDatabase <= 16383)
                        {
                            if (this.ListRegistry(this.optionsInstance[num2].SplitDirectory))
                            {
                                this.optionsInstance[num].RebuildPackage = (ushort)(this.optionsInstance[num2].AttachView - this.optionsInstance[num].ChangeDatabase);
                                continue;
                            }
                            this.optionsInstance[++num] = this.optionsInstance[num2];
                            continue;
                        }
                        // Otherwise the scanned entry is kept as a new entry.
                        this.optionsInstance[++num] = this.optionsInstance[num2];
                    }
                }
                else
                {
                    // Entries that are not adjacent are always kept.
                    this.optionsInstance[++num] = this.optionsInstance[num2];
                }
            }
            // Drops the slots past the last kept entry, which still hold stale references.
            this.optionsInstance.RemoveRange(num + 1, this.optionsInstance.Count - num - 1);
        }

        /// <summary>
        /// Reads one code starting at the offset, one byte at a time, up to four bytes, big-endian.
        /// After each byte it looks for a byte-length range whose ResolveCommand equals the bytes
        /// read so far and whose bounds contain the value. With bytes 0x01 0x02 and only a two-byte
        /// range 0..65535, the first pass finds nothing and the second returns 258 with length 2.
        /// With no match, or an offset at or past the end, length is 1 and 0 is returned.
        /// </summary>
        internal int HideBitmap(byte[] syncObjectCollection, int nodeInitialized, out int categoryToken)
        {
            int num = 0;
            int num2 = Math.Min(syncObjectCollection.Length - nodeInitialized, 4);
            for (int i = 0; i < num2; i++)
            {
                num = (num << 8) | syncObjectCollection[i + nodeInitialized];
                for (int j = 0; j < this.userDataEnabled.Count; j++)
                {
                    if (this.userDataEnabled[j].ResolveCommand == i + 1 && num >= this.userDataEnabled[j].ChangeDatabase && num <= this.userDataEnabled[j].RebuildPackage)
                    {
                        categoryToken = i + 1;
                        return num;
                    }
                }
            }
            categoryToken = 1;
            return 0;
        }

        /// <summary>
        /// Returns the single value for a code, or -1, by binary search over the compacted entries,
        /// each covering ChangeDatabase..AttachView. Within the hit, the offset from the entry
        /// start plus SplitDirectory is the value itself for single and range entries, or a pool
        /// index for pool entries; a range entry 100..200 with value 500 maps 150 to 550. List
        /// entries hold several values, so they give -1 here and need Connect.
        /// </summary>
        internal int SaveAssistant(int syncObjectCollection)
        {
            int i = 0;
            int num = this.optionsInstance.Count - 1;
            while (i <= num)
            {
                int num2 = (i + num) >> 1;
                if (syncObjectCollection < this.optionsInstance[num2].ChangeDatabase)
                {
                    num = num2 - 1;
                    continue;
                }
                if (syncObjectCollection > this.optionsInstance[num2].AttachView)
                {
                    i = num2 + 1;
                    continue;
                }
                int num3 = syncObjectCollection - this.optionsInstance[num2].ChangeDatabase + this.optionsInstance[num2].SplitDirectory;
                if (this.optionsInstance[num2].EditPage == PathContext.categoryToken)
                {
                    return this.nextVersion[num3];
                }
                if (this.optionsInstance[num2].EditPage == PathContext.userDataEnabled)
                {
                    return -1;
                }
                return num3;
            }
            // No entry covers the code, so the fallback table is asked, and it may chain further.
            if (this.nodeInitialized != null)
            {
                return this.nodeInitialized.SaveAssistant(syncObjectCollection);
            }
            return -1;
        }

        /// <summary>
        /// Runs the same search as SaveAssistant but writes values into the buffer and returns how
        /// many. Single, range and pool entries write one value at index 0, so the buffer needs at
        /// least one slot. It returns 0 when no table in the chain covers the code.
        /// </summary>
        internal int Connect(int syncObjectCollection, int[] nodeInitialized)
        {
            int num = 0;
            int num2 = this.optionsInstance.Count - 1;
            while (num <= num2)
            {
                int num3 = (num + num2) >> 1;
                if (syncObjectCollection < this.optionsInstance[num3].ChangeDatabase)
                {
                    num2 = num3 - 1;
                    continue;
                }
                if (syncObjectCollection > this.optionsInstance[num3].AttachView)
                {
                    num = num3 + 1;
                    continue;
                }
                int num4 = syncObjectCollection - this.optionsInstance[num3].ChangeDatabase + this.optionsInstance[num3].SplitDirectory;
                if (this.optionsInstance[num3].EditPage == PathContext.categoryToken)
                {
                    nodeInitialized[0] = this.nextVersion[num4];
                    return 1;
                }
                if (this.optionsInstance[num3].EditPage == PathContext.userDataEnabled)
                {
                    // For list entries, SplitDirectory points at a count in the pool, and the
                    // values follow right after it.
                    int splitDirectory = this.optionsInstance[num3].SplitDirectory;
                    if (splitDirectory >= this.nextVersion.Count)
                    {
                        return 0;
                    }
                    // The copy is capped by the stored count, the buffer length and the values
                    // left in the pool. A count of 3 followed by 65, 66, 67 with a buffer of
                    // length 2 writes 65 and 66 and returns 2.
                    int num5 = Math.Min(this.nextVersion[splitDirectory], Math.Min(nodeInitialized.Length, this.nextVersion.Count - splitDirectory - 1));
                    int i = 0;
                    for (; i < num5; i++)
                    {
                        nodeInitialized[i] = this.nextVersion[splitDirectory + i + 1];
                    }
                    return num5;
                }
                nodeInitialized[0] = num4;
                return 1;
            }
            if (this.nodeInitialized != null)
            {
                return this.nodeInitialized.Connect(syncObjectCollection, nodeInitialized);
            }
            return 0;
        }

        /// <summary>
        /// Builds a table that maps every code 0..65535 to itself, reading codes of the given byte
        /// count. DisposeProject splits the span into chunks whose values advance with their
        /// starts, so code 20000 lands in the chunk starting at 16383 with value 16383 and maps to
        /// 20000.
        /// </summary>
        internal static DiskManager RegisterConnection(bool syncObjectCollection, int nodeInitialized)
        {
            DiskManager diskManager = new DiskManager();
            // The name joins two DiskCollection.ToggleOptions strings, and the flag chooses the
            // second one.
            diskManager.AttachView = DiskCollection.ToggleOptions(144) + (syncObjectCollection ? DiskCollection.ToggleOptions(166) : DiskCollection.ToggleOptions(163));
            diskManager.SplitDirectory = syncObjectCollection;
            diskManager.JoinDeployment.Add(new FormDesigner((ushort)nodeInitialized, 0, 65535));
            diskManager.DisposeProject(0, 65535, 0);
            diskManager.AddActivity();
            return diskManager;
        }

        /// <summary>
        /// Builds a table from the tokens of a stream's decoded content. Six marker tokens open and
        /// close three sections: byte-length ranges, single-code mappings and range mappings, and
        /// each opener resets the slot counter num2. Inside a section, every token fills two slots
        /// of array2, its value and its byte length, and each complete group becomes an entry.
        /// Tokens outside all sections are skipped, and AddActivity runs once at the end.
        /// </summary>
        internal static DiskManager RemoveIcon(PdfCosStream syncObjectCollection)
        {
            DiskManager diskManager = new DiskManager();
            diskManager.SplitDirectory = true;
            byte[] array = new byte[16384];
            bool flag = false;
            bool flag2 = false;
            bool flag3 = false;
            PdfBlockStream pdfBlockStream = syncObjectCollection.DecodedStream as PdfBlockStream;
            bool flag4 = false;
            int num = 0;
            int num2 = 0;
            ushort[] array2 = new ushort[128];
            VectorCollection vectorCollection = new VectorCollection(pdfBlockStream);
            AssemblySet enumValType2;
            while (!flag4)
            {
                // ListDirectory fills the array with the next token and reports its type; a
                // negative length or type AssemblySet.addressInstance ends the loop.
                num = vectorCollection.ListDirectory(array, out enumValType2);
                if (num < 0 || enumValType2 == AssemblySet.addressInstance)
                {
                    flag4 = true;
                    break;
                }
                string @string = Encoding.UTF8.GetString(array, 0, num);
                @string = @string.Trim();
                if (@string == DiskCollection.ToggleOptions(169))
                {
                    flag3 = true;
                    num2 = 0;
                }
                else if (@string == DiskCollection.ToggleOptions(208))
                {
                    flag3 = false;
                }
                else if (@string == DiskCollection.ToggleOptions(243))
                {
                    flag = true;
                    num2 = 0;
                }
                else if (@string == DiskCollection.ToggleOptions(268))
                {
                    flag2 = true;
                    num2 = 0;
                }
                else if (@string == DiskCollection.ToggleOptions(295))
                {
                    flag = false;
                }
                else if (@string == DiskCollection.ToggleOptions(316))
                {
                    flag2 = false;
                }
                else if (flag3)
                {
                    // In the byte-length section, two tokens (four slots) form one range, passed
                    // to FormDesigner as the first token's byte length, then the first and second
                    // token values.
                    array2[num2++] = InsertPane(array, num);
                    array2[num2++] = (ushort)num;
                    if (num2 == 4)
                    {
                        diskManager.JoinDeployment.Add(new FormDesigner(array2[1], array2[0], array2[2]));
                        num2 = 0;
                    }
                }
                else
                {
                    if (!(flag | flag2))
                    {
                        continue;
                    }
                    // Tokens of type AssemblySet.lastName are raw bytes decoded by InsertPane; any
                    // other token is read as decimal digits by RemoveEditor.
                    if (enumValType2 == AssemblySet.lastName)
                    {
                        array2[num2++] = InsertPane(array, num);
                    }
                    else
                    {
                        array2[num2++] = (ushort)RemoveEditor(array, num);
                    }
                    array2[num2++] = (ushort)num;
                    // In the single-code section, after two tokens the first value is mapped to
                    // the second.
                    if (num2 == 4)
                    {
                        if (flag)
                        {
                            diskManager.PublishConnection(array2[0], array2[0], PathContext.syncObjectCollection, array2[2]);
                            num2 = 0;
                        }
                        else if (!flag2)
                        {
                            num2 = 0;
                        }
                    }
                    // In the range section, after three tokens the span from the first value to
                    // the second maps to values starting at the third.
                    if (num2 != 6)
                    {
                        continue;
                    }
                    if (flag2)
                    {
                        diskManager.PublishConnection(array2[0], array2[2], PathContext.nodeInitialized, array2[4]);
                    }
                    num2 = 0;
                }
            }
            diskManager.AddActivity();
            return diskManager;
        }

        /// <summary>
        /// Reads one token from the stream into the buffer. Leading space, LF, CR and tab bytes are
        /// skipped, and reading stops at the next such byte, at end of stream or when the buffer is
        /// full. Returns the byte count, which is 0 when only whitespace or nothing remained.
        /// </summary>
        private static int RegisterFile(Stream syncObjectCollection, byte[] nodeInitialized)
        {
            int num = 0;
            int num2 = 0;
            bool flag = false;
            while (num < nodeInitialized.Length)
            {
                num2 = syncObjectCollection.ReadByte();
                if (num2 == -1)
                {
                    break;
                }
                if (num2 == 32 || num2 == 10 || num2 == 13 || num2 == 9)
                {
                    if (!flag)
                    {
                        continue;
                    }
                    break;
                }
                nodeInitialized[num++] = (byte)num2;
                flag = true;
            }
            return num;
        }

        /// <summary>
        /// Decodes a one- or two-byte big-endian value, so 0x12 0x34 gives 4660; any other length
        /// gives 0.
        /// </summary>
        private static ushort InsertPane(byte[] syncObjectCollection, int nodeInitialized)
        {
            ushort num = 0;
            if (nodeInitialized == 1)
            {
                num = syncObjectCollection[0];
            }
            else if (nodeInitialized == 2)
            {
                num = (ushort)((syncObjectCollection[0] * 256) + syncObjectCollection[1]);
            }
            return num;
        }

        /// <summary>
        /// Parses ASCII decimal digits from right to left, each byte minus 48 times its power of
        /// ten, so '1','2','3' gives 3 + 20 + 100 = 123. Bytes are not checked to be digits, and a
        /// length of 0 gives 0.
        /// </summary>
        private static int RemoveEditor(byte[] syncObjectCollection, int nodeInitialized)
        {
            int num = 0;
            int num2 = 1;
            for (int num3 = nodeInitialized - 1; num3 >= 0; num3--)
            {
                num += (syncObjectCollection[num3] - 48) * num2;
                num2 *= 10;
            }
            return num;
        }

        /// <summary>
        /// Returns a ready table chosen by comparing the name with DiskCollection.ToggleOptions
        /// strings. Some names share a builder, and ClearDrive serves two separate branches. Any
        /// name without a match throws NotSupportedException.
        /// </summary>
        internal static DiskManager IncreaseVector(string syncObjectCollection)
        {
            DiskManager result = null;
            if (syncObjectCollection == DiskCollection.ToggleOptions(339))
            {
                result = CloneSolution();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(372))
            {
                result = ToggleAddin();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(403) || syncObjectCollection == DiskCollection.ToggleOptions(440))
            {
                result = PublishDirectory();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(477))
            {
                result = SortMenu();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(514))
            {
                result = ProcessActivator();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(539) || syncObjectCollection == DiskCollection.ToggleOptions(564))
            {
                result = UncheckOptions();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(589))
            {
                result = RebuildResource();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(616))
            {
                result = UpdateCondition();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(645))
            {
                result = BuildTextFile();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(676))
            {
                result = DisposeWindow();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(703))
            {
                result = UnregisterServer();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(730))
            {
                result = ViewView();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(759) || syncObjectCollection == DiskCollection.ToggleOptions(780))
            {
                result = FormatView();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(803) || syncObjectCollection == DiskCollection.ToggleOptions(820))
            {
                result = SelectDirectory();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(837))
            {
                result = ClearDrive();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(866))
            {
                result = SortTeltanex();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(895))
            {
                result = FormatForm();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(930))
            {
                result = ClearDrive();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(961))
            {
                result = RebuildOptions();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(986))
            {
                result = SortAspect();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(1007))
            {
                result = AllocateSolution();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(1032))
            {
                result = SelectDisk();
            }
            else if (syncObjectCollection == DiskCollection.ToggleOptions(1061))
            {
                result = SaveAddin();
            }
            else
            {
                throw new NotSupportedException();
            }
            return result;
        }
    }
}
