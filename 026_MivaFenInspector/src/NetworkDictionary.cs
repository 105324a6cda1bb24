/*
 * Turns the tables of one loaded resource into drawing commands, code maps and nested descriptive
 * dictionaries. Tables are kept by integer key in the tables dictionary and fetched with
 * ClearResource, whose results callers narrow with as casts. AddMethod cuts one record out of a
 * table's byte array using an offsets array and decodes it either directly in SaveEmulator or,
 * through FindIcon, as a list of components that each call SaveEmulator with a transform.
 * ProcessControl then turns the decoded points into moves, lines and curves on a ClientInvoker.
 * Codes mapped by AddStub are recorded in entries, which SavePage and EditView hand on, and
 * CloseSolution wraps registryValues, which this file fills only in SortRegistry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;

namespace MivaFen.Inspector
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class NetworkDictionary
    {
        /// <summary>
        /// Set by PublishBookmark to its lockAspectRatio argument once the dictionary is built, and
        /// readable only through DisableAssistant.
        /// </summary>
        private bool disableAssistant;
        private object addAssembly;
        /// <summary>
        /// Scratch array handed to every multi-byte BigEndianReader call in this class; it is sized
        /// once in the constructor and shared by all the parsing methods rather than allocated per
        /// read.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Table key to table. ClearResource reads this field directly, so assigning DisposeGroup
        /// replaces the whole set that every lookup below searches.
        /// </summary>
        private Dictionary<int, ViewCollection> tables;
        /// <summary>
        /// Optional post-processor for DetachClient; when it is null and the service asks for it,
        /// DetachClient is not reached by the conversion step's guard.
        /// </summary>
        private ProjectDesigner detachVector;
        private DockingPaneInfo buildBitmap;
        private ToolboxTable cloneMenuItem;
        /// <summary>
        /// Flag passed into each SolutionTable built by SavePage and read back from it afterwards,
        /// so a change the table makes persists into the next call.
        /// </summary>
        private bool resolveNetwork;
        /// <summary>
        /// Fixed-point multiplier used by TestSelection; windowScale below plays the same part for
        /// QuoteWindow.
        /// </summary>
        private long selectionScale;
        private long windowScale;
        /// <summary>
        /// Result code to int array. The constructor seeds one key, ListControl and
        /// ExtractSelection add or overwrite entries, and SavePage and EditView pass the dictionary
        /// itself on rather than a copy.
        /// </summary>
        private Dictionary<int, int[]> entries;
        /// <summary>
        /// One double per character index, filled by SortRegistry and wrapped in a SolutionList by
        /// CloseSolution; it stays null until SortRegistry runs.
        /// </summary>
        private double[] registryValues;

        /// <summary>
        /// Creates the empty containers and the starting values every other member relies on; no
        /// table is loaded here, so ClearResource returns null for every key until DisposeGroup is
        /// assigned or tables are added.
        /// </summary>
        internal NetworkDictionary()
        {
            this.tables = new Dictionary<int, ViewCollection>();
            // The buffer's length is fixed here and never changed by this class, so every
            // BigEndianReader read must fit in it.
            this.buffer = new byte[PaneManagerContextEditor.SaveLine(1624367)];
            this.resolveNetwork = PaneManagerContextEditor.SaveLine(1624371) != 0;
            this.entries = new Dictionary<int, int[]>();
            // Seeds entries with one preset key and a fresh array before any ListControl call, so
            // that key is present even when no code is recorded.
            this.entries[PaneManagerContextEditor.SaveLine(1624375)] = new int[PaneManagerContextEditor.SaveLine(1624379)];
            // The chained assignment gives both scales the same value; this class never reassigns
            // either afterwards.
            this.selectionScale = this.windowScale = PaneManagerContextEditor.SaveLine(1624383);
        }

        internal bool DisableAssistant { get { return this.disableAssistant; } }
        internal object AddAssembly { get { return this.addAssembly; } set { this.addAssembly = value; } }
        internal AssemblyService CopyMethod { get; set; }
        /// <summary>
        /// Swapping this dictionary changes what ClearResource, DetachRegistry, ResolveImage,
        /// AddMethod and PublishBookmark find, since each looks tables up at call time.
        /// </summary>
        internal Dictionary<int, ViewCollection> DisposeGroup { get { return this.tables; } set { this.tables = value; } }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FunctionDesigner SaveAspect 
		{ 
			get; 
			internal set; 
		}


		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ProcessFactory OrderComponent 
		{ 
			get; 
			internal set; 

		}

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ViewSerializer ExitToolbar 
		{ 
			get; 
			internal set; 
		}

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public AspectInfo EditBuilder 
		{ 
			get; 
			internal set; 
		}

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SolutionAttribute FreeView 
		{ 
			get; 
			internal set; 
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Addin RemoveGroup 
		{ 
			get; 
			internal set; 
		}


		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public BitmapAttribute ShowConnection 
		{ 
			get; 
			internal set; 
		}

        internal OutlineType SelectProcess { get; set; }
        internal ProjectDesigner DetachVector { get { return this.detachVector; } set { this.detachVector = value; } }
        internal DockingPaneInfo BuildBitmap { get { return this.buildBitmap; } set { this.buildBitmap = value; } }
        internal ToolboxTable CloneMenuItem { get { return this.cloneMenuItem; } set { this.cloneMenuItem = value; } }

        /// <summary>
        /// Returns the BatchBuildActivity text of a PartitionScope table when one is stored under
        /// the looked-up key, and otherwise a fixed string from NavigateXmlFile, the same default
        /// PublishBookmark starts from.
        /// </summary>
        internal string DetachRegistry
        {
            get
            {
                // The as cast yields null both when the key is absent and when the stored table is
                // of another type, so both cases take the fallback string.
                PartitionScope scope = this.ClearResource(PaneManagerContextEditor.SaveLine(1622374)) as PartitionScope;
                return scope != null ? scope.BatchBuildActivity() : IconConverterContextEditor.NavigateXmlFile(2526);
            }
        }

        internal bool ResolveNetwork { get { return this.resolveNetwork; } set { this.resolveNetwork = value; } }
        /// <summary>
        /// ViewVector and LoadReference both truncate EditBuilder.CopyPane to an int; EditBuilder
        /// must be set before either is read.
        /// </summary>
        internal int ViewVector { get { return (int)this.EditBuilder.CopyPane; } }
        internal int LoadReference { get { return (int)this.EditBuilder.CopyPane; } }
        /// <summary>
        /// QuoteComponent and ChangeDomain return doubles from AttachDrive, and CleanComponent
        /// turns an integer from SaveLine into a bool by comparing it with zero.
        /// </summary>
        internal double QuoteComponent { get { return PaneManagerContextEditor.AttachDrive(1622378); } }
        internal double ChangeDomain { get { return PaneManagerContextEditor.AttachDrive(1622386); } }
        internal bool CleanComponent { get { return PaneManagerContextEditor.SaveLine(1622394) != 0; } }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ViewCollection ClearResource(int key) { ViewCollection e = null; this.tables.TryGetValue(key, out e); return e; }

        /// <summary>
        /// Packs the pair into one key by shifting x left and adding y, then searches the
        /// DisposePlugin maps of the ToolboxTable's ResolveConfig entries in order and returns the
        /// first short stored under that key. Keys stay distinct only while y is non-negative and
        /// below two to the power of the shift count; otherwise two different pairs can share a
        /// key.
        /// </summary>
        internal short ResolveImage(int x, int y)
        {
            short value = (short)PaneManagerContextEditor.SaveLine(1622398);
            int key = (x << PaneManagerContextEditor.SaveLine(1622402)) + y;
            // The loop dereferences this table without a null check, so a ToolboxTable must be
            // stored under this key before ResolveImage is called.
            ToolboxTable table = this.ClearResource(PaneManagerContextEditor.SaveLine(1622406)) as ToolboxTable;

            for (int i = PaneManagerContextEditor.SaveLine(1622410); i < table.ResolveConfig.Length; i += PaneManagerContextEditor.SaveLine(1622414))
            {
                // The first ResolveConfig entry holding the key wins; later entries are not
                // consulted even if they hold a different value.
                if (table.ResolveConfig[i].DisposePlugin.TryGetValue(key, out value)) return value;
            }

            // Reached only when no entry holds the key; the result is then a fixed value rather
            // than anything read from the table.
            return (short)PaneManagerContextEditor.SaveLine(1622418);
        }

        /// <summary>
        /// Maps a code to its EditToolbox entry, or returns a fixed result when the guard fails.
        /// </summary>
        internal int SelectIcon(int code)
        {
            int result = PaneManagerContextEditor.SaveLine(1622422);

            // For codes at or above the looked-up lower bound the guard is the upper bound check
            // against EditToolbox.Length; for smaller codes a looked-up flag decides alone,
            // without any length check.
            if (code < PaneManagerContextEditor.SaveLine(1622426) ? PaneManagerContextEditor.SaveLine(1622430) != 0 : code < this.OrderComponent.EditToolbox.Length)
                result = this.OrderComponent.EditToolbox[code];

            return result;
        }

        /// <summary>
        /// In-place version of SelectIcon over a whole array: the caller's array is overwritten,
        /// with codes that fail the guard replaced by a fixed value instead of being left as they
        /// were.
        /// </summary>
        internal void SaveDevice(int[] codes)
        {
            for (int i = PaneManagerContextEditor.SaveLine(1622434); i < codes.Length; i += PaneManagerContextEditor.SaveLine(1622450))
            {
                if (codes[i] < PaneManagerContextEditor.SaveLine(1622438) ? PaneManagerContextEditor.SaveLine(1622442) != 0 : codes[i] < this.OrderComponent.EditToolbox.Length)
                    codes[i] = this.OrderComponent.EditToolbox[codes[i]];
                else
                    codes[i] = PaneManagerContextEditor.SaveLine(1622446);
            }

        }

        /// <summary>
        /// FormatTeltanex and LoadCommand add an offset to x and y, while IncreaseDockingPane and
        /// CheckAddin subtract the same offset, so each pair undoes the other for the same i.
        /// </summary>
        internal void FormatTeltanex(int i, ref int x, ref int y)
        {
            // xx and yy are starting values that NavigateAssembly reads and overwrites through
            // ref; only the resulting offset is then added, so x and y move by exactly that
            // offset.
            int xx = PaneManagerContextEditor.SaveLine(1622454);
            int yy = PaneManagerContextEditor.SaveLine(1622458);
            this.NavigateAssembly(i, ref xx, ref yy);
            x = x + xx;
            y = y + yy;
        }

        internal void LoadCommand(int i, ref int x, ref int y)
        {
            // Same shape as FormatTeltanex, but the offset comes from FreeActivator instead of
            // NavigateAssembly.
            int xx = PaneManagerContextEditor.SaveLine(1622462);
            int yy = PaneManagerContextEditor.SaveLine(1622466);
            this.FreeActivator(i, ref xx, ref yy);
            x = x + xx;
            y = y + yy;
        }

        internal void IncreaseDockingPane(int i, ref int x, ref int y)
        {
            // The subtracting counterpart of FormatTeltanex; it takes its offset from
            // NavigateAssembly and removes it from x and y.
            int xx = PaneManagerContextEditor.SaveLine(1622470);
            int yy = PaneManagerContextEditor.SaveLine(1622474);
            this.NavigateAssembly(i, ref xx, ref yy);
            x = x - xx;
            y = y - yy;
        }

        internal void CheckAddin(int i, ref int x, ref int y)
        {
            // The subtracting counterpart of LoadCommand, with the offset again taken from
            // FreeActivator.
            int xx = PaneManagerContextEditor.SaveLine(1622478);
            int yy = PaneManagerContextEditor.SaveLine(1622482);
            this.FreeActivator(i, ref xx, ref yy);
            x = x - xx;
            y = y - yy;
        }

		/// <summary>
		/// Sets x from the SelectIcon result divided by a looked-up divisor, and y from
		/// ExtractOutline. The division is integer division, so it truncates toward zero: a mapped
		/// value of 7 over a divisor of 2 gives 3.
		/// </summary>
		internal void TestOutline(int code, ref int x, ref int y) 
		{ 
			x = this.SelectIcon(code) / PaneManagerContextEditor.SaveLine(1622510); 
			y = this.ExtractOutline(); 
		}

        /// <summary>
        /// Prefers RemoveGroup.UncheckComponent; without RemoveGroup it scales LoadReference by a
        /// double factor and truncates, which needs EditBuilder to be set.
        /// </summary>
        internal int ExtractOutline() { return this.RemoveGroup != null ? this.RemoveGroup.UncheckComponent : (int)(this.LoadReference * PaneManagerContextEditor.AttachDrive(1622514)); }

		/// <summary>
		/// Returns the EnableContext entry for a code. One reserved code yields a fixed value
		/// before the array is touched.
		/// </summary>
		internal int AddAspect(int code) 
		{ 
			if (code == PaneManagerContextEditor.SaveLine(1622522)) return PaneManagerContextEditor.SaveLine(1622526);
			
			// The in-range test is turned into 0 or 1 and compared with a looked-up value, which
			// decides whether this branch is taken. When it is, the result is an element counted
			// back from the end of EnableContext if the array is longer than a looked-up
			// threshold, and a fixed value otherwise.
			if ((code < this.OrderComponent.EnableContext.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1622530)) return this.OrderComponent.EnableContext.Length > PaneManagerContextEditor.SaveLine(1622534) ? this.OrderComponent.EnableContext[this.OrderComponent.EnableContext.Length - PaneManagerContextEditor.SaveLine(1622538)] : PaneManagerContextEditor.SaveLine(1622542);
            
			// Reached only when neither earlier branch returned, so the code is used as an index
			// as it stands.
			return this.OrderComponent.EnableContext[code]; 
		}

        /// <summary>
        /// Same three-way shape as AddAspect, applied to EditToolbox and returning a ushort.
        /// </summary>
        internal ushort DeployNode(int code)
        {
            if (code == PaneManagerContextEditor.SaveLine(1622546)) return (ushort)PaneManagerContextEditor.SaveLine(1622550);
            if ((code < this.OrderComponent.EditToolbox.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1622554)) return this.OrderComponent.EditToolbox.Length > PaneManagerContextEditor.SaveLine(1622558) ? this.OrderComponent.EditToolbox[this.OrderComponent.EditToolbox.Length - PaneManagerContextEditor.SaveLine(1622562)] : (ushort)PaneManagerContextEditor.SaveLine(1622566);
            
            return this.OrderComponent.EditToolbox[code];
        }

        /// <summary>
        /// TestSelection and QuoteWindow differ only in the multiplier they pass: selectionScale or
        /// windowScale.
        /// </summary>
        internal int TestSelection(short value) { return this.AttachBitmap(value, this.selectionScale); }
        internal int QuoteWindow(short value) { return this.AttachBitmap(value, this.windowScale); }
        /// <summary>
        /// Fixed-point scaling: the short times the long is computed as a long, so the product
        /// cannot overflow 32 bits before the bias is added and the sum shifted right. As
        /// arithmetic only, a product of 30 with a bias of 8 and a shift of 4 gives (30 + 8)
        /// &gt;&gt; 4 = 2.
        /// </summary>
        private int AttachBitmap(short x, long y) { return (int)((x * y + PaneManagerContextEditor.SaveLine(1622570)) >> PaneManagerContextEditor.SaveLine(1622574)); }
        /// <summary>
        /// The double overload returns the plain product, with no bias, shift or rounding.
        /// </summary>
        private double AttachBitmap(short x, double y) { return x * y; }

		internal bool PublishPane(int code) 
		{ 
			// Maps the code through AddStub with no service, tests the result for equality with a
			// looked-up value, and compares that 0-or-1 outcome with a second looked-up value to
			// produce the bool.
			return (this.AddStub(code, null) == PaneManagerContextEditor.SaveLine(1622578) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1622582); 
		}

		
		/// <summary>
		/// The char is widened to its int code value before it reaches AddStub.
		/// </summary>
		internal int BatchBuildNetwork(char ch, AssemblyService service) 
		{ 
			return this.AddStub(ch, service); 
		}

        /// <summary>
        /// Maps every code through AddStub into a new array, leaving the caller's array untouched,
        /// then, if a service is given, may pass the results through detachVector.AllocateEditor.
        /// </summary>
        internal int[] DetachClient(int[] codes, AssemblyService service)
        {
            int[] result = new int[codes.Length];

            for (int i = PaneManagerContextEditor.SaveLine(1622731); i < codes.Length; i += PaneManagerContextEditor.SaveLine(1622735))
            {
                result[i] = this.AddStub(codes[i], service);
            }

            if (service != null)
            {
                // When the service's AttachNetwork is false a looked-up flag alone decides; when
                // it is true, detachVector must be non-null for the conversion to run.
                if (!service.AttachNetwork ? PaneManagerContextEditor.SaveLine(1622739) != 0 : this.detachVector != null)
                {
                    ushort[] shortCodes = new ushort[result.Length];

                    // The ushort cast keeps only the low 16 bits, so a result of 70000 becomes
                    // 4464 and a negative result wraps to a large unsigned value.
                    for (int i = PaneManagerContextEditor.SaveLine(1622743); i < result.Length; i += PaneManagerContextEditor.SaveLine(1622747)) shortCodes[i] = (ushort)result[i];

                    // AllocateEditor may return an array of a different length than it was given.
                    shortCodes = this.detachVector.AllocateEditor(shortCodes);

                    // The int results are rebuilt from shortCodes only when the length
                    // comparison's outcome matches a looked-up value; otherwise the results from
                    // the AddStub loop are returned unchanged.
                    if ((shortCodes.Length == result.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1622751))
                    {
                        result = new int[shortCodes.Length];

                        for (int i = PaneManagerContextEditor.SaveLine(1622755); i < result.Length; i += PaneManagerContextEditor.SaveLine(1622759))
                        {
                            result[i] = shortCodes[i];
                        }
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Records one code with a fresh array that has one slot set to a preset value. Assigning
		/// through the indexer overwrites any earlier entry for the same code.
		/// </summary>
		internal void ListControl(int code) { Dictionary<int, int[]> xdict = this.entries; int xkey = code; int[] xvalue = new int[PaneManagerContextEditor.SaveLine(1622763)]; xvalue[PaneManagerContextEditor.SaveLine(1622767)] = PaneManagerContextEditor.SaveLine(1622771); xdict[xkey] = xvalue; }
        /// <summary>
        /// Array form of the method above: every code gets its own fresh array, and a code that
        /// appears twice simply keeps the later one.
        /// </summary>
        internal void ListControl(int[] codes) { for (int i = PaneManagerContextEditor.SaveLine(1622775); i < codes.Length; i += PaneManagerContextEditor.SaveLine(1622791)) { Dictionary<int, int[]> xdict = this.entries; int xkey = codes[i]; int[] xvalue = new int[PaneManagerContextEditor.SaveLine(1622779)]; xvalue[PaneManagerContextEditor.SaveLine(1622783)] = PaneManagerContextEditor.SaveLine(1622787); xdict[xkey] = xvalue; } }

        /// <summary>
        /// Splits the text into codes with AssistantEditor.SaveLine, maps each through AddStub and,
        /// for results that pass a check, records under the mapped code an array holding either a
        /// value taken from TreeNodeQueue or the original code.
        /// </summary>
        internal void ListControl(string text, AssemblyService service)
        {
            int[] codes = AssistantEditor.SaveLine(text);

            for (int i = PaneManagerContextEditor.SaveLine(1622795); i < codes.Length; i += PaneManagerContextEditor.SaveLine(1622839))
            {
                int code = this.AddStub(codes[i], service);

                // The comparison against the lower bound is turned into 0 or 1 and compared with a
                // looked-up value, which decides which mapped codes are recorded at all.
                if ((code < PaneManagerContextEditor.SaveLine(1622799) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1622803))
                {
                    int[] xvalue;
                    // Codes below the first bound are let through by a looked-up flag alone; other
                    // codes must lie below the second bound to take the TreeNodeQueue path.
                    if (codes[i] < PaneManagerContextEditor.SaveLine(1622807) ? PaneManagerContextEditor.SaveLine(1622815) != 0 : codes[i] < PaneManagerContextEditor.SaveLine(1622811))
                    {
                        xvalue = new int[PaneManagerContextEditor.SaveLine(1622819)];
                        // Takes one element, at a looked-up index, of the array HidePartition
                        // returns for the source code.
                        xvalue[PaneManagerContextEditor.SaveLine(1622823)] = TreeNodeQueue.AddAssembly.HidePartition(codes[i])[PaneManagerContextEditor.SaveLine(1622827)];
                    }
                    else
                    {
                        xvalue = new int[PaneManagerContextEditor.SaveLine(1622831)];
                        xvalue[PaneManagerContextEditor.SaveLine(1622835)] = codes[i];
                    }

                    // Entries are keyed by the mapped code, so when two source codes map to the
                    // same result only the later one's array remains.
                    this.entries[code] = xvalue;
                }
            }
        }

        /// <summary>
        /// Stores the caller's array itself, not a copy, so later changes the caller makes to it
        /// show through in entries and in anything built from entries afterwards.
        /// </summary>
        internal void ExtractSelection(int code, int[] values) { this.entries[code] = values; }

        /// <summary>
        /// Builds a SolutionTable over this instance and the live entries dictionary, runs its
        /// FreeView and, if it produced a DetachStore, writes that into the given context. The
        /// value returned comes from FreeView, not from the context.
        /// </summary>
        internal DirectoryContext SavePage(DirectoryContext context)
        {
            SolutionTable table = new SolutionTable(this, this.entries);
            // The flag must be handed over before FreeView runs, and is read back after it,
            // because the table may change it.
            table.HidePartition = this.resolveNetwork;
            DirectoryContext result = table.FreeView();

            if (table.DetachStore != null)
            {
                table.DetachStore.WriteTo(context);
            }

            // Copies the table's flag back so the next SavePage and the ResolveNetwork property
            // see any change FreeView made.
            this.resolveNetwork = table.HidePartition;
            return result;
        }

        /// <summary>
        /// Decodes the record at index from the byte array of a ToolboxSite table, using the
        /// offsets of a DomainType table to find where it starts and ends. Returns null when the
        /// guards fail or the record is too short, and otherwise an invoker filled by SaveEmulator
        /// or FindIcon.
        /// </summary>
        internal ClientInvoker AddMethod(int index)
        {
            ClientInvoker result = null;
            ToolboxSite site = this.ClearResource(PaneManagerContextEditor.SaveLine(1622843)) as ToolboxSite;
            DomainType domain = this.ClearResource(PaneManagerContextEditor.SaveLine(1622847)) as DomainType;

            // When the DomainType table is missing a looked-up flag alone decides; when it is
            // present, the ToolboxSite table must also be present.
            if (domain == null ? PaneManagerContextEditor.SaveLine(1622851) != 0 : site != null)
            {
                uint[] offsets = domain.JoinActivity;

                try
                {
                    // The index must be non-negative and, with offsets non-null, small enough that
                    // the following read of a later offset stays inside the array.
                    if (!(index >= PaneManagerContextEditor.SaveLine(1622855) && offsets != null) ? PaneManagerContextEditor.SaveLine(1622863) != 0 : index < offsets.Length - PaneManagerContextEditor.SaveLine(1622859))
                    {
                        uint offset = offsets[index];
                        uint nexto = offsets[index + PaneManagerContextEditor.SaveLine(1622867)];

                        // The difference is unsigned, so if the later offset were smaller it would
                        // wrap to a large value (4 − 10 gives 4294967290) and pass this test.
                        if (nexto - offset > PaneManagerContextEditor.SaveLine(1622871))
                        {
                            result = new ClientInvoker();
                            // Every exception from here on, in this method and in SaveEmulator,
                            // FindIcon and their reads, is caught below, so a malformed record
                            // leaves result empty or partly filled rather than raising.
                            var s = new System.IO.MemoryStream(site.OpenOutline);
                            long xps = s.Seek(offsets[index], (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1622875));
                            // The first signed 16-bit value of the record selects the decoder:
                            // above a looked-up threshold the record is read directly, otherwise
                            // as a list of components.
                            short type = BigEndianReader.ReadInt16(s, this.buffer);
                            ActionEventArgs args = new ActionEventArgs();

                            if (type > PaneManagerContextEditor.SaveLine(1622879))
                            {
                                // The direct path passes no transform, so SaveEmulator uses the
                                // decoded points as read.
                                this.SaveEmulator(s, offsets, index, result, null);
                            }
                            else
                            {
                                // FindIcon continues from the stream position just after the value
                                // read above, then seeks separately for each component.
                                this.FindIcon(s, offsets, result);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Decodes one record into points and hands them to ProcessControl. In order, it reads a
        /// count, four header shorts, that many end indices, a skip length, a flag byte per point
        /// with run repetition, then two delta-coded passes filling SaveLine and RebuildAddin,
        /// appends extra entries and builds the drawing.
        /// </summary>
        private void SaveEmulator(System.IO.Stream stream, uint[] offsets, int index, ClientInvoker invoker, ActionEventArgs args)
        {
            // Bounds guard for the index; a failing guard returns without touching the stream or
            // the invoker.
            if (index < PaneManagerContextEditor.SaveLine(1622883) ? PaneManagerContextEditor.SaveLine(1622891) != 0 : (index < offsets.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1622887)) return;

            long xps = stream.Seek(offsets[index], (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1622895));
            short type = BigEndianReader.ReadInt16(stream, this.buffer);
            // Records whose count lies outside the accepted range are ignored, which also stops
            // this method from decoding records of the form FindIcon handles.
            if (type <= PaneManagerContextEditor.SaveLine(1622899) ? PaneManagerContextEditor.SaveLine(1622907) != 0 : type > PaneManagerContextEditor.SaveLine(1622903)) return;

            short pos = BigEndianReader.ReadInt16(stream, this.buffer);
            short max = BigEndianReader.ReadInt16(stream, this.buffer);
            short maxCount = BigEndianReader.ReadInt16(stream, this.buffer);
            short count = BigEndianReader.ReadInt16(stream, this.buffer);
            ActionList[] ol = new ActionList[PaneManagerContextEditor.SaveLine(1622911)];
            ol[PaneManagerContextEditor.SaveLine(1622915)] = new ActionList();
            ol[PaneManagerContextEditor.SaveLine(1622919)] = new ActionList();
            ol[PaneManagerContextEditor.SaveLine(1622923)] = new ActionList();
            ol[PaneManagerContextEditor.SaveLine(1622927)] = new ActionList();
            int i = PaneManagerContextEditor.SaveLine(1622931);

            // One end index is read per unit of the count, so the count read above sets how many
            // segments ProcessControl will walk.
            ushort[] bounds = new ushort[(int)type];

            for (i = PaneManagerContextEditor.SaveLine(1622935); i < type; i += PaneManagerContextEditor.SaveLine(1622939))
            {
                bounds[i] = BigEndianReader.ReadUInt16(stream, this.buffer);
            }

            int skip = BigEndianReader.ReadUInt16(stream, this.buffer);

            // The skip length is read as an unsigned 16-bit value and the stream is moved past
            // that many bytes, relative to the origin chosen by the looked-up SeekOrigin value.
            xps = stream.Seek(skip, (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1622943));

            // The total point count is derived from the last end index, so everything allocated
            // below is sized by that single value.
            int tsize = bounds[bounds.Length - PaneManagerContextEditor.SaveLine(1622947)] + PaneManagerContextEditor.SaveLine(1622951);
            ActionList[] ol1 = new ActionList[tsize + PaneManagerContextEditor.SaveLine(1622955)];
            byte[] ol2 = new byte[tsize + PaneManagerContextEditor.SaveLine(1622959)];

            i = PaneManagerContextEditor.SaveLine(1622963);

            // The flag loop reads one byte per point; when a bit test matches, a count byte
            // follows and the same flag is copied into further slots.
            while (i < tsize)
            {
                byte nb = (byte)BigEndianReader.ReadByte(stream);
                ol2[i] = nb;
                ol1[i] = new ActionList();

                if ((ol2[i] & PaneManagerContextEditor.SaveLine(1622967)) == PaneManagerContextEditor.SaveLine(1622971))
                {
                    byte nc = (byte)BigEndianReader.ReadByte(stream);

                    for (; nc > PaneManagerContextEditor.SaveLine(1622983); nc = (byte)(nc - PaneManagerContextEditor.SaveLine(1622979)))
                    {
                        i += PaneManagerContextEditor.SaveLine(1622975);

                        // The guard keeps a count that runs past the end from writing outside the
                        // arrays; the extra repetitions are dropped.
                        if (i < tsize)
                        {
                            ol2[i] = nb;
                            ol1[i] = new ActionList();
                        }
                    }
                }

                i += PaneManagerContextEditor.SaveLine(1622987);
            }

            int delta = PaneManagerContextEditor.SaveLine(1622991);
            int coord = PaneManagerContextEditor.SaveLine(1622995);

            // First coordinate pass. Each delta is either a fixed default, an unsigned byte made
            // negative by a second bit test, or a signed short, chosen by the point's flag.
            for (i = PaneManagerContextEditor.SaveLine(1622999); i < tsize; i += PaneManagerContextEditor.SaveLine(1623035))
            {
                delta = PaneManagerContextEditor.SaveLine(1623003);

                if ((uint)(ol2[i] & PaneManagerContextEditor.SaveLine(1623007)) > (uint)PaneManagerContextEditor.SaveLine(1623011))
                {
                    delta = BigEndianReader.ReadByte(stream);

                    if ((ol2[i] & PaneManagerContextEditor.SaveLine(1623015)) == PaneManagerContextEditor.SaveLine(1623019)) delta = -delta;
                }
                else if ((ol2[i] & PaneManagerContextEditor.SaveLine(1623023)) == PaneManagerContextEditor.SaveLine(1623027))
                {
                    delta = BigEndianReader.ReadInt16(stream, this.buffer);
                }

                // Coordinates are running sums: starting from coord's initial value c, deltas 5,
                // −2 and 7 store c + 5, c + 3 and c + 10.
                coord = coord + delta;
                ol1[i].SaveLine = coord;
                // The flag is masked after use, so the second pass and ProcessControl test only
                // the bits the mask keeps.
                ol2[i] = (byte)(ol2[i] & PaneManagerContextEditor.SaveLine(1623031));
            }

            delta = PaneManagerContextEditor.SaveLine(1623039);
            coord = PaneManagerContextEditor.SaveLine(1623043);

            // Second coordinate pass, the same scheme as the first, accumulated separately and
            // stored in RebuildAddin.
            for (i = PaneManagerContextEditor.SaveLine(1623047); i < tsize; i += PaneManagerContextEditor.SaveLine(1623083))
            {
                delta = PaneManagerContextEditor.SaveLine(1623051);

                if ((uint)(ol2[i] & PaneManagerContextEditor.SaveLine(1623055)) > (uint)PaneManagerContextEditor.SaveLine(1623059))
                {
                    delta = BigEndianReader.ReadByte(stream);

                    if ((ol2[i] & PaneManagerContextEditor.SaveLine(1623063)) == PaneManagerContextEditor.SaveLine(1623067)) delta = -delta;
                }
                else if ((ol2[i] & PaneManagerContextEditor.SaveLine(1623071)) == PaneManagerContextEditor.SaveLine(1623075))
                {
                    delta = BigEndianReader.ReadInt16(stream, this.buffer);
                }

                coord = coord + delta;
                ol1[i].RebuildAddin = coord;
                ol2[i] = (byte)(ol2[i] & PaneManagerContextEditor.SaveLine(1623079));
            }

            // The extra entries in ol are copied in after the decoded points, and tsize grows so
            // the shift below also covers them.
            Array.Copy(ol, PaneManagerContextEditor.SaveLine(1623087), ol1, tsize, PaneManagerContextEditor.SaveLine(1623091));
            tsize += PaneManagerContextEditor.SaveLine(1623095);

            // When the equality test's outcome matches a looked-up value, the SaveLine of one
            // extra entry is subtracted from every SaveLine up to the new tsize, extra entries
            // included.
            if ((ol[PaneManagerContextEditor.SaveLine(1623099)].SaveLine == PaneManagerContextEditor.AttachDrive(1623103) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1623111))
            {
                double fbx = ol[PaneManagerContextEditor.SaveLine(1623115)].SaveLine;

                for (i = PaneManagerContextEditor.SaveLine(1623119); i < tsize; i += PaneManagerContextEditor.SaveLine(1623123))
                {
                    ol1[i].SaveLine -= fbx;
                }
            }

            // A transform is given only on the component path from FindIcon; it receives the point
            // array before any drawing is built.
            if (args != null) args.DisableAssistant(ol1);

            // A failure while building or attaching is dropped here, so the invoker keeps whatever
            // earlier components already attached.
            try
            {
                ClientInvoker nrn = this.ProcessControl(bounds, ol1, ol2);
                invoker.AttachNetwork(nrn);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a list of component records and then decodes each one's target record with its own
        /// transform. All records must be read before the first SaveEmulator call, because that
        /// call seeks the shared stream elsewhere; this is why reading and decoding are two
        /// separate loops.
        /// </summary>
        private void FindIcon(System.IO.Stream stream, uint[] offsets, ClientInvoker invoker)
        {
            AddinSerializer curPara = null;
            ushort flag = (ushort)PaneManagerContextEditor.SaveLine(1623127);
            List<AddinSerializer> lsParas = new List<AddinSerializer>();
            short pos = BigEndianReader.ReadInt16(stream, this.buffer);
            short max = BigEndianReader.ReadInt16(stream, this.buffer);
            short maxCount = BigEndianReader.ReadInt16(stream, this.buffer);
            short count = BigEndianReader.ReadInt16(stream, this.buffer);

            // Each record holds a flag word, a target index and two arguments, followed by zero,
            // one, two or four ReadF2Dot14 values chosen by the flag.
            do
            {
                curPara = new AddinSerializer();
                lsParas.Add(curPara);
                flag = BigEndianReader.ReadUInt16(stream, this.buffer);
                curPara.lineAvailable = flag;
                curPara.managerInitialized = BigEndianReader.ReadUInt16(stream, this.buffer);
                // Both values start from looked-up defaults and keep them when the flag names none
                // of the optional values.
                curPara.childVariable = PaneManagerContextEditor.AttachDrive(1623131);
                curPara.messageCollection = PaneManagerContextEditor.AttachDrive(1623139);

                if ((flag & PaneManagerContextEditor.SaveLine(1623147)) == PaneManagerContextEditor.SaveLine(1623151))
                {
                    curPara.activeMessage = BigEndianReader.ReadInt16(stream, this.buffer);
                    curPara.lastPropStore = BigEndianReader.ReadInt16(stream, this.buffer);
                }
                else
                {
                    // The sbyte cast makes byte values above 127 negative: 200 becomes −56.
                    curPara.activeMessage = (sbyte)BigEndianReader.ReadByte(stream);
                    curPara.lastPropStore = (sbyte)BigEndianReader.ReadByte(stream);
                }

                if ((flag & PaneManagerContextEditor.SaveLine(1623155)) == PaneManagerContextEditor.SaveLine(1623159))
                {
                    // With a single value read it is used for both fields.
                    curPara.childVariable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
                    curPara.messageCollection = curPara.childVariable;
                }
                else if ((flag & PaneManagerContextEditor.SaveLine(1623163)) == PaneManagerContextEditor.SaveLine(1623167))
                {
                    curPara.childVariable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
                    curPara.messageCollection = BigEndianReader.ReadF2Dot14(stream, this.buffer);
                }
                else if ((flag & PaneManagerContextEditor.SaveLine(1623171)) == PaneManagerContextEditor.SaveLine(1623175) ? PaneManagerContextEditor.SaveLine(1623183) != 0 : flag == PaneManagerContextEditor.SaveLine(1623179))
                {
                    curPara.childVariable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
                    curPara.activeManager = BigEndianReader.ReadF2Dot14(stream, this.buffer);
                    curPara.addressAvailable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
                    curPara.messageCollection = BigEndianReader.ReadF2Dot14(stream, this.buffer);
                }

            }
            while ((uint)(flag & PaneManagerContextEditor.SaveLine(1623187)) > (uint)PaneManagerContextEditor.SaveLine(1623191));

            double baseLeft = PaneManagerContextEditor.AttachDrive(1623195);
            double baseRight = PaneManagerContextEditor.AttachDrive(1623203);
            double baseTop = PaneManagerContextEditor.AttachDrive(1623211);
            double baseBottom = PaneManagerContextEditor.AttachDrive(1623219);
            double leftMargin = PaneManagerContextEditor.AttachDrive(1623227);
            double rightMargin = PaneManagerContextEditor.AttachDrive(1623235);

            for (int i = PaneManagerContextEditor.SaveLine(1623243); i < lsParas.Count; i += PaneManagerContextEditor.SaveLine(1623291))
            {
                curPara = lsParas[i];
                baseLeft = PaneManagerContextEditor.AttachDrive(1623195);
                baseRight = PaneManagerContextEditor.AttachDrive(1623203);
                baseTop = PaneManagerContextEditor.AttachDrive(1623211);
                baseBottom = PaneManagerContextEditor.AttachDrive(1623219);
                leftMargin = PaneManagerContextEditor.AttachDrive(1623227);
                rightMargin = PaneManagerContextEditor.AttachDrive(1623235);

                // Placement values start again from their starting values for each component and
                // are overwritten only by the fields that the component's flags say are present.
                if ((curPara.lineAvailable & PaneManagerContextEditor.SaveLine(1623247)) == PaneManagerContextEditor.SaveLine(1623251))
                {
                    leftMargin = curPara.activeMessage;
                    rightMargin = curPara.lastPropStore;
                }

                if ((curPara.lineAvailable & PaneManagerContextEditor.SaveLine(1623255)) == PaneManagerContextEditor.SaveLine(1623259) ? PaneManagerContextEditor.SaveLine(1623271) != 0 :
                    (curPara.lineAvailable & PaneManagerContextEditor.SaveLine(1623263)) == PaneManagerContextEditor.SaveLine(1623267))
                {
                    baseLeft = curPara.childVariable;
                    baseBottom = curPara.messageCollection;
                }

                if ((curPara.lineAvailable & PaneManagerContextEditor.SaveLine(1623275)) == PaneManagerContextEditor.SaveLine(1623279) ? PaneManagerContextEditor.SaveLine(1623287) != 0 :
                     curPara.lineAvailable == PaneManagerContextEditor.SaveLine(1623283))
                {
                    leftMargin = curPara.activeMessage;
                    rightMargin = curPara.lastPropStore;
                    baseLeft = curPara.childVariable;
                    baseRight = curPara.activeManager;
                    baseTop = curPara.addressAvailable;
                    baseBottom = curPara.messageCollection;
                }

                // The six placement values travel with the component to SaveEmulator, which hands
                // them to the transform before building.
                ActionEventArgs args = new ActionEventArgs(baseLeft, baseRight, baseTop, baseBottom, leftMargin, rightMargin);
                // The target index is an unsigned 16-bit value; SaveEmulator checks it against
                // offsets and does not call FindIcon itself, so components are decoded one level
                // deep.
                this.SaveEmulator(stream, offsets, curPara.managerInitialized, invoker, args);
            }
        }

        /// <summary>
        /// Walks the points one segment at a time, where bounds holds the last point index of each
        /// segment and pt tracks the point being read. Each segment starts with a ReduceDialog
        /// move, continues with CopyLine, OrderComponent and AddAssembly calls chosen by each
        /// point's masked flag, and may close with a final CopyLine. Every coordinate is scaled by
        /// a multiplier and divided by a divisor, both looked up, before it is emitted. Returns
        /// null as soon as a flag value it cannot place is met.
        /// </summary>
        private ClientInvoker ProcessControl(ushort[] bounds, ActionList[] xys, byte[] flags)
        {
            ClientInvoker cv = new ClientInvoker();
            int pt = PaneManagerContextEditor.SaveLine(1623295);

            for (int i = PaneManagerContextEditor.SaveLine(1623299); i < bounds.Length; i += PaneManagerContextEditor.SaveLine(1623947))
            {
                bool end = PaneManagerContextEditor.SaveLine(1623303) != 0;
                // s and s1 start as the segment's first point, and s2 and s3 as its last.
                int curPos = (int)bounds[i];

                double s = xys[pt].SaveLine;
                double s1 = xys[pt].RebuildAddin;
                double s2 = xys[curPos].SaveLine;
                double s3 = xys[curPos].RebuildAddin;

                double lastX = s;
                double lastY = s1;
                byte v = (byte)(flags[pt] & PaneManagerContextEditor.SaveLine(1623307));
                // A first point with one flag value aborts the whole drawing; with another the
                // starting point is adjusted before the move.
                if (v == PaneManagerContextEditor.SaveLine(1623311))
                {
                    return null;
                }
                else if (v == PaneManagerContextEditor.SaveLine(1623315))
                {
                    // If the last point's flag matches, it becomes the start and is dropped from
                    // the walk by lowering curPos; otherwise the start is the two points' sum
                    // divided by a looked-up divisor.
                    if ((flags[curPos] & PaneManagerContextEditor.SaveLine(1623319)) == PaneManagerContextEditor.SaveLine(1623323))
                    {
                        s = s2;
                        s1 = s3;
                        curPos -= PaneManagerContextEditor.SaveLine(1623327);
                    }
                    else
                    {
                        s = (s + s2) / PaneManagerContextEditor.AttachDrive(1623331);
                        s1 = (s1 + s3) / PaneManagerContextEditor.AttachDrive(1623339);
                        s2 = s;
                        s3 = s1;
                    }

                    // Stepping pt back lets the pre-increment in the walk below begin at the
                    // segment's first point.
                    pt -= PaneManagerContextEditor.SaveLine(1623347);
                }

                // Every segment opens with one move to its scaled starting point.
                cv.ReduceDialog(s * PaneManagerContextEditor.AttachDrive(1623351) / PaneManagerContextEditor.AttachDrive(1623359), s1 * PaneManagerContextEditor.AttachDrive(1623367) / PaneManagerContextEditor.AttachDrive(1623375));

                while (pt < curPos)
                {
                    pt += PaneManagerContextEditor.SaveLine(1623383);
                    v = (byte)(flags[pt] & PaneManagerContextEditor.SaveLine(1623387));
                    // One flag value emits a straight CopyLine to the point.
                    if (v == PaneManagerContextEditor.SaveLine(1623391))
                    {
                        cv.CopyLine(xys[pt].SaveLine * PaneManagerContextEditor.AttachDrive(1623395) / PaneManagerContextEditor.AttachDrive(1623403), xys[pt].RebuildAddin * PaneManagerContextEditor.AttachDrive(1623411) / PaneManagerContextEditor.AttachDrive(1623419));
                    }
                    else if (v == PaneManagerContextEditor.SaveLine(1623427))
                    {
                        bool closed = PaneManagerContextEditor.SaveLine(1623431) != 0;
                        lastX = xys[pt].SaveLine;
                        lastY = xys[pt].RebuildAddin;

                        while (pt < curPos)
                        {
                            pt += PaneManagerContextEditor.SaveLine(1623435);
                            v = (byte)(flags[pt] & PaneManagerContextEditor.SaveLine(1623439));
                            var tsx = xys[pt].SaveLine;
                            var tsy = xys[pt].RebuildAddin;

                            // A point with the closing flag ends the run with a curve from the
                            // previous point to it; closed makes the outer loop resume the walk
                            // instead of finishing the segment.
                            if (v == PaneManagerContextEditor.SaveLine(1623443))
                            {
                                cv.OrderComponent(
                                    lastX * PaneManagerContextEditor.AttachDrive(1623447) / PaneManagerContextEditor.AttachDrive(1623455), lastY * PaneManagerContextEditor.AttachDrive(1623463) / PaneManagerContextEditor.AttachDrive(1623471),
                                    tsx * PaneManagerContextEditor.AttachDrive(1623479) / PaneManagerContextEditor.AttachDrive(1623487), tsy * PaneManagerContextEditor.AttachDrive(1623495) / PaneManagerContextEditor.AttachDrive(1623503));

                                closed = PaneManagerContextEditor.SaveLine(1623511) != 0;
                                break;
                            }
                            else if (v > PaneManagerContextEditor.SaveLine(1623515)) return null;

                            // Between two run points the curve ends at their sum divided by a
                            // looked-up divisor, and the later point becomes the next one carried.
                            double x0 = (lastX + tsx) / PaneManagerContextEditor.AttachDrive(1623519);
                            double y0 = (lastY + tsy) / PaneManagerContextEditor.AttachDrive(1623527);

                            cv.OrderComponent(
                                lastX * PaneManagerContextEditor.AttachDrive(1623535) / PaneManagerContextEditor.AttachDrive(1623543), lastY * PaneManagerContextEditor.AttachDrive(1623551) / PaneManagerContextEditor.AttachDrive(1623559),
                                x0 * PaneManagerContextEditor.AttachDrive(1623567) / PaneManagerContextEditor.AttachDrive(1623575), y0 * PaneManagerContextEditor.AttachDrive(1623583) / PaneManagerContextEditor.AttachDrive(1623591));

                            lastX = tsx;
                            lastY = tsy;
                        }

                        // If the run reached the segment's end without the closing flag, a last
                        // curve returns to the start and the segment is marked to close.
                        if (closed) continue;

                        cv.OrderComponent(
                            lastX * PaneManagerContextEditor.AttachDrive(1623599) / PaneManagerContextEditor.AttachDrive(1623607), lastY * PaneManagerContextEditor.AttachDrive(1623615) / PaneManagerContextEditor.AttachDrive(1623623),
                            s * PaneManagerContextEditor.AttachDrive(1623631) / PaneManagerContextEditor.AttachDrive(1623639), s1 * PaneManagerContextEditor.AttachDrive(1623647) / PaneManagerContextEditor.AttachDrive(1623655));
                        end = PaneManagerContextEditor.SaveLine(1623663) != 0;
                        break;
                    }
                    else
                    {
                        // The three-point case needs the next point to carry a matching flag; when
                        // it does not, or when a bound is exceeded under a looked-up flag, the
                        // drawing is abandoned.
                        if (pt + PaneManagerContextEditor.SaveLine(1623667) > curPos ? PaneManagerContextEditor.SaveLine(1623687) != 0 : ((flags[pt + PaneManagerContextEditor.SaveLine(1623671)] & PaneManagerContextEditor.SaveLine(1623675)) == PaneManagerContextEditor.SaveLine(1623679) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1623683)) return null;

                        pt += PaneManagerContextEditor.SaveLine(1623691);

                        var x0 = xys[pt - PaneManagerContextEditor.SaveLine(1623695)].SaveLine;
                        var y0 = xys[pt - PaneManagerContextEditor.SaveLine(1623699)].RebuildAddin;
                        var x1 = xys[pt - PaneManagerContextEditor.SaveLine(1623703)].SaveLine;
                        var y1 = xys[pt - PaneManagerContextEditor.SaveLine(1623707)].RebuildAddin;

                        // While the advanced pt is still inside the segment its point is the third
                        // one; otherwise the start point is used and the segment ends.
                        if ((pt > curPos ? 1 : 0) == PaneManagerContextEditor.SaveLine(1623711))
                        {
                            var x2 = xys[pt].SaveLine;
                            var y2 = xys[pt].RebuildAddin;

                            cv.AddAssembly(x0 * PaneManagerContextEditor.AttachDrive(1623715) / PaneManagerContextEditor.AttachDrive(1623723), y0 * PaneManagerContextEditor.AttachDrive(1623731) / PaneManagerContextEditor.AttachDrive(1623739),
                                x1 * PaneManagerContextEditor.AttachDrive(1623747) / PaneManagerContextEditor.AttachDrive(1623755), y1 * PaneManagerContextEditor.AttachDrive(1623763) / PaneManagerContextEditor.AttachDrive(1623771),
                                x2 * PaneManagerContextEditor.AttachDrive(1623779) / PaneManagerContextEditor.AttachDrive(1623787), y2 * PaneManagerContextEditor.AttachDrive(1623795) / PaneManagerContextEditor.AttachDrive(1623803));
                        }
                        else
                        {
                            cv.AddAssembly(x0 * PaneManagerContextEditor.AttachDrive(1623811) / PaneManagerContextEditor.AttachDrive(1623819), y0 * PaneManagerContextEditor.AttachDrive(1623827) / PaneManagerContextEditor.AttachDrive(1623835),
                                x1 * PaneManagerContextEditor.AttachDrive(1623843) / PaneManagerContextEditor.AttachDrive(1623851), y1 * PaneManagerContextEditor.AttachDrive(1623859) / PaneManagerContextEditor.AttachDrive(1623867),
                                s * PaneManagerContextEditor.AttachDrive(1623875) / PaneManagerContextEditor.AttachDrive(1623883), s1 * PaneManagerContextEditor.AttachDrive(1623891) / PaneManagerContextEditor.AttachDrive(1623899));
                            end = PaneManagerContextEditor.SaveLine(1623907) != 0;
                            break;
                        }
                    }
                }

                // Segments that ended at their start get a closing CopyLine back to it.
                if (end)
                {
                    cv.CopyLine(s * PaneManagerContextEditor.AttachDrive(1623911) / PaneManagerContextEditor.AttachDrive(1623919), s1 * PaneManagerContextEditor.AttachDrive(1623927) / PaneManagerContextEditor.AttachDrive(1623935));
                }

                // The next segment's start comes from the bound itself, not from where the walk
                // stopped, so a walk that broke early does not shift later segments.
                pt = (int)bounds[i] + PaneManagerContextEditor.SaveLine(1623943);
            }

            // SelectProcess runs once, after every segment; a null return earlier skips it.
            cv.SelectProcess();
            return cv;
        }

        /// <summary>
        /// Hands the live entries dictionary to ResourceSite.PublishProcess.
        /// </summary>
        internal WindowType EditView() { return ResourceSite.PublishProcess(this.entries); }

        /// <summary>
        /// Builds the descriptive dictionary for this resource. The name prefix is freshly random
        /// when lockAspectRatio is true and a fixed string otherwise, and the suffix is the
        /// PartitionScope text when that table is present. for2dscale selects the nested form from
        /// UnregisterTreeNode instead of the flat one from CloseSolution.
        /// </summary>
        internal AspectStack PublishBookmark(bool lockAspectRatio, bool for2dscale)
        {
            string lcv = !lockAspectRatio ? IconConverterContextEditor.NavigateXmlFile(1671) : this.PublishProcess();
            string script = IconConverterContextEditor.NavigateXmlFile(2526);
            PartitionScope scope = this.ClearResource(PaneManagerContextEditor.SaveLine(1623951)) as PartitionScope;

            if (scope != null)
            {
                script = scope.BatchBuildActivity();
            }

            var as1 = for2dscale ? this.UnregisterTreeNode(lcv, script) : this.CloseSolution(lcv, script);
            // The flag is stored only after the dictionary is built.
            this.disableAssistant = lockAspectRatio;
            return as1;
        }

        /// <summary>
        /// Returns six pseudo-random characters placed into a format string from NavigateXmlFile
        /// with the invariant culture. The seed mixes every byte of a new Guid, each multiplied by
        /// a shifted value, with Environment.TickCount, so repeated calls yield different strings.
        /// </summary>
        internal string PublishProcess()
        {
            Guid guid = Guid.NewGuid();
            byte[] ba = guid.ToByteArray();
            int seed = PaneManagerContextEditor.SaveLine(1623955);

            for (int i = PaneManagerContextEditor.SaveLine(1623959); i < ba.Length; i += PaneManagerContextEditor.SaveLine(1623975))
            {
                // The shift amount is masked before use, and the sum may wrap silently in an
                // unchecked context; either way it only feeds the seed.
                seed += ba[i] * (PaneManagerContextEditor.SaveLine(1623963) << ((PaneManagerContextEditor.SaveLine(1623967) - i) & PaneManagerContextEditor.SaveLine(1623971)));
            }

            Random rnd = new Random(Environment.TickCount + seed);
            // Next(n) returns 0 to n − 1, so each value lies between the added offset and the
            // offset plus n − 1 before it is cast to char.
            int v1 = rnd.Next(PaneManagerContextEditor.SaveLine(1623979)) + PaneManagerContextEditor.SaveLine(1623983);
            int v2 = rnd.Next(PaneManagerContextEditor.SaveLine(1623987)) + PaneManagerContextEditor.SaveLine(1623991);
            int v3 = rnd.Next(PaneManagerContextEditor.SaveLine(1623995)) + PaneManagerContextEditor.SaveLine(1623999);
            int v4 = rnd.Next(PaneManagerContextEditor.SaveLine(1624003)) + PaneManagerContextEditor.SaveLine(1624007);
            int v5 = rnd.Next(PaneManagerContextEditor.SaveLine(1624011)) + PaneManagerContextEditor.SaveLine(1624015);
            int v6 = rnd.Next(PaneManagerContextEditor.SaveLine(1624019)) + PaneManagerContextEditor.SaveLine(1624023);
            CultureInfo vv = CultureInfo.InvariantCulture;
            string format = IconConverterContextEditor.NavigateXmlFile(93593);
            object[] vv1 = new object[PaneManagerContextEditor.SaveLine(1624027)];
            vv1[PaneManagerContextEditor.SaveLine(1624031)] = (char)v1;
            vv1[PaneManagerContextEditor.SaveLine(1624035)] = (char)v2;
            vv1[PaneManagerContextEditor.SaveLine(1624039)] = (char)v3;
            vv1[PaneManagerContextEditor.SaveLine(1624043)] = (char)v4;
            vv1[PaneManagerContextEditor.SaveLine(1624047)] = (char)v5;
            vv1[PaneManagerContextEditor.SaveLine(1624051)] = (char)v6;
            // string.Format throws FormatException if the format refers to an index beyond the
            // object array, so the format must match the six filled slots.
            string guidString = string.Format(vv, format, vv1);
            return guidString;
        }

        /// <summary>
        /// Fills registryValues with one AddAspect value per character code, using a new
        /// AssemblyService for every mapping call. The loop bound and the array length are separate
        /// lookups, so they must agree for every index to fit.
        /// </summary>
        internal void SortRegistry()
        {
            var r = new AssemblyService();
            this.registryValues = new double[PaneManagerContextEditor.SaveLine(1624055)];

            for (int i = PaneManagerContextEditor.SaveLine(1624059); i < PaneManagerContextEditor.SaveLine(1624087); i += PaneManagerContextEditor.SaveLine(1624083))
            {
                int code = this.BatchBuildNetwork((char)i, r);

                // A mapped code that passes the sentinel test is used directly; otherwise a
                // substitute character is mapped and used, and if that also maps to the sentinel a
                // fixed value is stored.
                if ((code == PaneManagerContextEditor.SaveLine(1624063) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1624067))
                {
                    this.registryValues[i] = this.AddAspect(code);
                }
                else
                {
                    code = this.BatchBuildNetwork((char)PaneManagerContextEditor.SaveLine(1624071), r);
                    this.registryValues[i] = code != PaneManagerContextEditor.SaveLine(1624075) ? this.AddAspect(code) : PaneManagerContextEditor.SaveLine(1624079);
                }
            }
        }

        /// <summary>
        /// Builds a flat two-level dictionary: a descriptor of metrics, a bounding array and flags,
        /// nested inside an outer dictionary that also carries registryValues. Metrics come from
        /// RemoveGroup when present and otherwise from FreeView, where both capHeight and xHeight
        /// take HideOutline and ascent keeps its looked-up default. EditBuilder must be set and
        /// CopyPane, the divisor throughout, must be non-zero.
        /// </summary>
        private AspectStack CloseSolution(string lid, string script)
        {
            short ascent = (short)PaneManagerContextEditor.SaveLine(1624091);
            short capHeight, xHeight, lineGap;

            if (this.RemoveGroup != null)
            {
                capHeight = this.RemoveGroup.SelectPartition;
                xHeight = this.RemoveGroup.UncheckComponent;
                lineGap = this.RemoveGroup.AllocateDatabase;
                ascent = this.RemoveGroup.ViewAspect;
            }
            else
            {
                capHeight = this.FreeView.HideOutline;
                xHeight = this.FreeView.HideOutline;
                lineGap = this.FreeView.ConnectTeltanex;
            }

            AspectStack dictFontDescriptor = new AspectStack();
            dictFontDescriptor[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.log;
            dictFontDescriptor[SelectionLoader.activeVersion] = new DriveLoader(lid + script);
            // Each metric is scaled, divided by CopyPane as a double and truncated by the int cast
            // before it is stored, so a scaled value of 699.9 is stored as 699.
            dictFontDescriptor[SelectionLoader.lastGenerator] = new Component((double)(int)(capHeight * PaneManagerContextEditor.SaveLine(1624095) / (double)this.EditBuilder.CopyPane));
            int yh = (int)(xHeight * PaneManagerContextEditor.SaveLine(1624099) / (double)this.EditBuilder.CopyPane);
            // When the scaled xHeight equals a looked-up value, the scaled capHeight is used in
            // its place.
            if (yh == PaneManagerContextEditor.SaveLine(1624103)) yh = (int)(capHeight * PaneManagerContextEditor.SaveLine(1624107) / (double)this.EditBuilder.CopyPane);
            dictFontDescriptor[SelectionLoader.messageCount] = new Component((double)yh);
            dictFontDescriptor[SelectionLoader.syncObjectHandle] = new Component((double)(int)(lineGap * PaneManagerContextEditor.SaveLine(1624111) / (double)this.EditBuilder.CopyPane));
            dictFontDescriptor[SelectionLoader.timerLength] = new Component((double)(int)(ascent * PaneManagerContextEditor.SaveLine(1624115) / (double)this.EditBuilder.CopyPane));


            dictFontDescriptor[SelectionLoader.categoryList] = new Component(PaneManagerContextEditor.AttachDrive(1624119));

            // Without ShowConnection a looked-up default stands in for RemoveStore.
            if (this.ShowConnection != null) dictFontDescriptor[SelectionLoader.nextCategory] = new Component(this.ShowConnection.RemoveStore); else dictFontDescriptor[SelectionLoader.nextCategory] = new Component(PaneManagerContextEditor.AttachDrive(1624127));

            double[] mm = new double[PaneManagerContextEditor.SaveLine(1624135)];
            // The four EditBuilder bounds are scaled by the same kind of factor over CopyPane but
            // kept as doubles, without truncation.
            mm[PaneManagerContextEditor.SaveLine(1624139)] = this.EditBuilder.QuoteServer * PaneManagerContextEditor.AttachDrive(1624143) / this.EditBuilder.CopyPane;
            mm[PaneManagerContextEditor.SaveLine(1624151)] = this.EditBuilder.PrintDeployment * PaneManagerContextEditor.AttachDrive(1624155) / this.EditBuilder.CopyPane;
            mm[PaneManagerContextEditor.SaveLine(1624163)] = this.EditBuilder.GenerateWindow * PaneManagerContextEditor.AttachDrive(1624167) / this.EditBuilder.CopyPane;
            mm[PaneManagerContextEditor.SaveLine(1624175)] = this.EditBuilder.DetachTreeNode * PaneManagerContextEditor.AttachDrive(1624179) / this.EditBuilder.CopyPane;
            dictFontDescriptor[SelectionLoader.previousHandler] = new SolutionList(mm);

            // FindPartition is evaluated here, so it needs EditBuilder as well.
            dictFontDescriptor[SelectionLoader.nodeCollection] = new Component((double)FindPartition);

            dictFontDescriptor[ViewTree.lastPropStore] = DirectoryTable.RegisterProcess;

            AspectStack dict = new AspectStack();
            dict[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.optionsInitialized;
            dict[SelectionLoader.messageID] = SelectionLoader.filterID;
            dict[SelectionLoader.nextKeywords] = new DriveLoader(lid + script);
            dict[SelectionLoader.windowID] = SelectionLoader.parentTimer;
            dict[SelectionLoader.activePath] = new Component(PaneManagerContextEditor.AttachDrive(1624187));
            dict[SelectionLoader.captionMap] = new Component(PaneManagerContextEditor.AttachDrive(1624195));
            // registryValues is wrapped as it stands, so SortRegistry should run first or this
            // list holds null.
            SolutionList listFontBBox = new SolutionList(this.registryValues);
            dict[SelectionLoader.managerPosition] = listFontBBox;
            dict[SelectionLoader.log] = dictFontDescriptor;
            dict[ViewTree.lastPropStore] = new ComponentProvider(this);
            return dict;
        }

        /// <summary>
        /// Builds the nested form: the same descriptor block as CloseSolution, then a three-entry
        /// dictionary, an inner dictionary holding both, and an outer dictionary listing the inner
        /// one. The descriptor code is a separate copy, so a change to CloseSolution's metrics does
        /// not reach this method.
        /// </summary>
        private AspectStack UnregisterTreeNode(string lid, string script)
        {
            short ascent = (short)PaneManagerContextEditor.SaveLine(1624203);
            short capHeight, xHeight, lineGap;

            if (this.RemoveGroup != null)
            {
                capHeight = this.RemoveGroup.SelectPartition;
                xHeight = this.RemoveGroup.UncheckComponent;
                lineGap = this.RemoveGroup.AllocateDatabase;
                ascent = this.RemoveGroup.ViewAspect;
            }
            else
            {
                capHeight = this.FreeView.HideOutline;
                xHeight = this.FreeView.HideOutline;
                lineGap = this.FreeView.ConnectTeltanex;
            }

            AspectStack dictFontDescriptor = new AspectStack();
            dictFontDescriptor[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.log;
            dictFontDescriptor[SelectionLoader.activeVersion] = new DriveLoader(lid + script);
            dictFontDescriptor[SelectionLoader.lastGenerator] = new Component((double)(int)(capHeight * PaneManagerContextEditor.SaveLine(1624207) / (double)this.EditBuilder.CopyPane));
            int yh = (int)(xHeight * PaneManagerContextEditor.SaveLine(1624211) / (double)this.EditBuilder.CopyPane);
            if (yh == PaneManagerContextEditor.SaveLine(1624215)) yh = (int)(capHeight * PaneManagerContextEditor.SaveLine(1624219) / (double)this.EditBuilder.CopyPane);
            dictFontDescriptor[SelectionLoader.messageCount] = new Component((double)yh);
            dictFontDescriptor[SelectionLoader.syncObjectHandle] = new Component((double)(int)(lineGap * PaneManagerContextEditor.SaveLine(1624223) / (double)this.EditBuilder.CopyPane));
            dictFontDescriptor[SelectionLoader.timerLength] = new Component((double)(int)(ascent * PaneManagerContextEditor.SaveLine(1624227) / (double)this.EditBuilder.CopyPane));


            dictFontDescriptor[SelectionLoader.categoryList] = new Component(PaneManagerContextEditor.AttachDrive(1624231));

            if (this.ShowConnection != null) dictFontDescriptor[SelectionLoader.nextCategory] = new Component(this.ShowConnection.RemoveStore); else dictFontDescriptor[SelectionLoader.nextCategory] = new Component(PaneManagerContextEditor.AttachDrive(1624239));

            double[] mm = new double[PaneManagerContextEditor.SaveLine(1624247)];
            mm[PaneManagerContextEditor.SaveLine(1624251)] = this.EditBuilder.QuoteServer * PaneManagerContextEditor.AttachDrive(1624255) / this.EditBuilder.CopyPane;
            mm[PaneManagerContextEditor.SaveLine(1624263)] = this.EditBuilder.PrintDeployment * PaneManagerContextEditor.AttachDrive(1624267) / this.EditBuilder.CopyPane;
            mm[PaneManagerContextEditor.SaveLine(1624275)] = this.EditBuilder.GenerateWindow * PaneManagerContextEditor.AttachDrive(1624279) / this.EditBuilder.CopyPane;
            mm[PaneManagerContextEditor.SaveLine(1624287)] = this.EditBuilder.DetachTreeNode * PaneManagerContextEditor.AttachDrive(1624291) / this.EditBuilder.CopyPane;
            dictFontDescriptor[SelectionLoader.previousHandler] = new SolutionList(mm);

            dictFontDescriptor[SelectionLoader.nodeCollection] = new Component((double)FindPartition);

            dictFontDescriptor[ViewTree.lastPropStore] = DirectoryTable.RegisterProcess;

            // Two strings from NavigateXmlFile and one looked-up number go into a separate
            // AddinHelper that the inner dictionary references.
            AddinHelper dictFont = new AddinHelper();
            dictFont[SelectionLoader.variableDisposed] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(91749));
            dictFont[SelectionLoader.uriAvailable] = new BuilderResolver(IconConverterContextEditor.NavigateXmlFile(179386));
            dictFont[SelectionLoader.syncObjectInitialized] = new Component(PaneManagerContextEditor.AttachDrive(1624299));

            // The inner dictionary reuses the same name, lid plus script, as the descriptor and
            // the outer dictionary.
            AspectStack dictCIDInfoFlex = new AspectStack();
            dictCIDInfoFlex[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.optionsInitialized;
            dictCIDInfoFlex[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.keywordsList;
            dictCIDInfoFlex[SelectionLoader.nextKeywords] = (OptionsConverter)new DriveLoader(lid + script);
            dictCIDInfoFlex[SelectionLoader.currentValues] = (OptionsConverter)SelectionLoader.idCount;
            dictCIDInfoFlex[SelectionLoader.versionToken] = (OptionsConverter)dictFont;
            dictCIDInfoFlex[SelectionLoader.log] = (OptionsConverter)dictFontDescriptor;
            dictCIDInfoFlex[SelectionLoader.lastVariable] = (OptionsConverter)new SolutionList();
            dictCIDInfoFlex[ViewTree.lastPropStore] = (OptionsConverter)new ComponentProvider(this);

            AspectStack dict = new AspectStack();
            dict[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.optionsInitialized;
            dict[SelectionLoader.messageID] = (OptionsConverter)SelectionLoader.propStoreDisposed;
            dict[SelectionLoader.nextKeywords] = (OptionsConverter)new DriveLoader(lid + script);
            dict[SelectionLoader.windowID] = (OptionsConverter)SelectionLoader.idCache;
            SolutionList listFont = new SolutionList();
            // The outer dictionary reaches the inner one only through this list, not under a
            // direct key.
            listFont.ExtractOutline(dictCIDInfoFlex);
            dict[SelectionLoader.previousOptions] = (OptionsConverter)listFont;
            dict[ViewTree.lastPropStore] = (OptionsConverter)new ComponentProvider(this);
            return dict;
        }

		/// <summary>
		/// Combines bit flags with OR: one bit from ShowConnection.RegisterLine, one of two values
		/// from a TestTemplate probe on ExitToolbar, and two bits from EditBuilder.SplitContext.
		/// </summary>
		internal int FindPartition
		{
			get
			{
				int result = PaneManagerContextEditor.SaveLine(1624307);

				// Without ShowConnection a looked-up flag decides the bit; with it, RegisterLine
				// must exceed a looked-up threshold.
				if (this.ShowConnection == null ? PaneManagerContextEditor.SaveLine(1624315) != 0 : this.ShowConnection.RegisterLine > PaneManagerContextEditor.SaveLine(1624311)) result |= PaneManagerContextEditor.SaveLine(1624319);

				// Without ExitToolbar a looked-up flag stands in; with it, the probe counts as
				// found when TestTemplate returns non-null.
				bool flagsItalic = this.ExitToolbar == null ? PaneManagerContextEditor.SaveLine(1624331) != 0 : this.ExitToolbar.TestTemplate((ushort)PaneManagerContextEditor.SaveLine(1624323), (ushort)PaneManagerContextEditor.SaveLine(1624327)) != null;

				// Either branch ORs in a value, so this step always contributes one of the two.
				result |= flagsItalic ? PaneManagerContextEditor.SaveLine(1624339) : PaneManagerContextEditor.SaveLine(1624335);
				// Each SplitContext test sets its bit independently, so both, one or neither may
				// be added.
				if ((uint)(this.EditBuilder.SplitContext & PaneManagerContextEditor.SaveLine(1624343)) > (uint)PaneManagerContextEditor.SaveLine(1624347)) result |= PaneManagerContextEditor.SaveLine(1624351);
				if ((uint)(this.EditBuilder.SplitContext & PaneManagerContextEditor.SaveLine(1624355)) > (uint)PaneManagerContextEditor.SaveLine(1624359)) result |= PaneManagerContextEditor.SaveLine(1624363);
				return result;
			}
		}
    }
}
