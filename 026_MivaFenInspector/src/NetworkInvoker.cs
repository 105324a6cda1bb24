/*
 * Holds the state for one font and turns it into outline paths, glyph mappings and descriptor
 * dictionaries. Sub-tables live in a dictionary keyed by integer tag and are fetched with
 * HideTreeNode. Character codes become glyph indices through HidePartition, and used glyphs are
 * recorded in colorSet by ReplaceActivity and CopyDomain. FindEmulator finds a glyph's byte range
 * through an offset list and decodes it. Simple outlines go through RemoveAction and composite
 * ones through SelectProcess, which calls RemoveAction once per component with its own transform.
 * DisableProject turns the decoded points into path commands, and GenerateImage assembles nested
 * dictionaries from the metric objects and the width table that CloneMethod fills.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class NetworkInvoker
    {
        /// <summary>
        /// Set by GenerateImage to its first argument once the dictionaries are built, and read
        /// back through NavigateDevice.
        /// </summary>
        private bool firstContainer;
        private object activeAddress;
        /// <summary>
        /// Scratch buffer passed to every RegistryQueue read in this class. The constructor sizes
        /// it once and it is reused for every glyph.
        /// </summary>
        private byte[] userDataDisposed;
        private MenuItemSettings currentNode;
        /// <summary>
        /// Sub-tables keyed by integer tag. HideTreeNode reads from it, so replacing it through
        /// AllocatePane changes every later lookup.
        /// </summary>
        private Dictionary<int, GroupScope> addressSet;
        private MethodQueue queryHeader;
        /// <summary>
        /// Supplies the DeployDrive and BuildPackage arrays that CleanPage, ExitReference, JoinForm
        /// and ReplaceTemplate index into.
        /// </summary>
        private DeviceSite addressMap;
        private GroupType timer;
        /// <summary>
        /// Its RemoveAssembly value is the divisor for every metric scaled in ToggleAspect and
        /// ProcessMemory, so it must be set before those run.
        /// </summary>
        private QueueConverter managerInstance;
        private MethodContext previousContainer;
        /// <summary>
        /// Preferred source of the four descriptor metrics and of DeleteProject's result. When it
        /// is null, previousContainer is used instead.
        /// </summary>
        private PartitionOptions generatorCache;
        private EmulatorLoader userDataID;
        private DeviceCollection handler;
        /// <summary>
        /// Used by UpdatePage to rewrite a glyph sequence when the settings allow it. When it is
        /// null, the sequence is left as mapped.
        /// </summary>
        private NodeManager lockAvailable;
        private QueueSettings lastColor;
        private ToolbarSet managerLength;
        /// <summary>
        /// Copied into the builder before GeneratePage runs it and copied back afterwards, so the
        /// builder's change carries over to the next call.
        /// </summary>
        private bool valuesPosition;
        /// <summary>
        /// Multiplier for the fixed-point overload of IncreaseDevice. The constructor gives nameSet
        /// and outputLength the same value.
        /// </summary>
        private long nameSet;
        private long outputLength;
        /// <summary>
        /// Multipliers for the double overload of IncreaseDevice, used by DisableAspect and
        /// ChangeVector.
        /// </summary>
        private double colorMap;
        private double parentFont;
        /// <summary>
        /// Maps a glyph index to the code values recorded for it. A second write for the same glyph
        /// replaces the first.
        /// </summary>
        private Dictionary<int, int[]> colorSet;
        /// <summary>
        /// Width table indexed by character code. CloneMethod fills it, and ToggleAspect wraps it
        /// as the widths entry, so CloneMethod must run before that path.
        /// </summary>
        private double[] queryMap;
        
        /// <summary>
        /// Creates both dictionaries before any lookup can reach them and seeds colorSet with one
        /// entry. The two fixed-point multipliers start out equal.
        /// </summary>
        internal NetworkInvoker()
        {
            addressSet = new Dictionary<int, GroupScope>();
            userDataDisposed = new byte[PaneScopeAspectDesigner.HideSolution(1624010)];
            valuesPosition = PaneScopeAspectDesigner.HideSolution(1624014) != 0;
            colorSet = new Dictionary<int, int[]>();
            colorSet[PaneScopeAspectDesigner.HideSolution(1624018)] = new int[PaneScopeAspectDesigner.HideSolution(1624022)];
            nameSet = outputLength = PaneScopeAspectDesigner.HideSolution(1624026);
        }

        /// <summary>
        /// Reports the first flag given to the most recent GenerateImage call. It is false until
        /// that method has run.
        /// </summary>
        internal bool NavigateDevice
        {
            get
            {
                return firstContainer;
            }
        }

        internal object SearchConnection
        {
            get
            {
                return activeAddress;
            }
            set
            {
                activeAddress = value;
            }
        }

        internal MenuItemSettings FreeCommand
        {
            get
            {
                return currentNode;
            }
            set
            {
                currentNode = value;
            }
        }

        /// <summary>
        /// The setter swaps the whole dictionary rather than merging, so tags that were added
        /// earlier are lost.
        /// </summary>
        internal Dictionary<int, GroupScope> AllocatePane
        {
            get
            {
                return addressSet;
            }
            set
            {
                addressSet = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public MethodQueue SortActivator
        {
            get
            {
                return queryHeader;
            }
            internal set
            {
                queryHeader = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DeviceSite ChangeNetwork
        {
            get
            {
                return addressMap;
            }
            internal set
            {
                addressMap = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GroupType DisconnectXmlFile
        {
            get
            {
                return timer;
            }
            internal set
            {
                timer = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public QueueConverter InsertProject
        {
            get
            {
                return managerInstance;
            }
            internal set
            {
                managerInstance = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public MethodContext FindBuilder
        {
            get
            {
                return previousContainer;
            }
            internal set
            {
                previousContainer = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionOptions PublishServer
        {
            get
            {
                return generatorCache;
            }
            internal set
            {
                generatorCache = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public EmulatorLoader GenerateResource
        {
            get
            {
                return userDataID;
            }
            internal set
            {
                userDataID = value;
            }
        }

        internal DeviceCollection SearchAction
        {
            get
            {
                return handler;
            }
            set
            {
                handler = value;
            }
        }

        internal NodeManager QuoteView
        {
            get
            {
                return lockAvailable;
            }
            set
            {
                lockAvailable = value;
            }
        }

        internal QueueSettings DisposeActivator
        {
            get
            {
                return lastColor;
            }
            set
            {
                lastColor = value;
            }
        }

        internal ToolbarSet SortDisk
        {
            get
            {
                return managerLength;
            }
            set
            {
                managerLength = value;
            }
        }

        /// <summary>
        /// Returns the name from the MethodScope sub-table when that tag holds one. Otherwise it
        /// returns the same fixed string that GenerateImage uses as its default base name.
        /// </summary>
        internal string NavigateIcon
        {
            get
            {
                MethodScope scope = this.HideTreeNode(PaneScopeAspectDesigner.HideSolution(1622017)) as MethodScope;
                if (scope != null)
                {
                    return scope.EditVector();
                }
                else
                    return ImageOptionsAspectDesigner.BuildDomain(2526);
            }
        }

        internal bool CheckTeltanex
        {
            get
            {
                return valuesPosition;
            }
            set
            {
                valuesPosition = value;
            }
        }

        /// <summary>
        /// Both EditStub and ListConfig read managerInstance directly, so they throw a
        /// NullReferenceException until InsertProject has been assigned.
        /// </summary>
        internal int EditStub
        {
            get
            {
                return managerInstance.RemoveAssembly;
            }
        }

        internal int ListConfig
        {
            get
            {
                return managerInstance.RemoveAssembly;
            }
        }

        /// <summary>
        /// Constant values fetched through PaneScopeAspectDesigner on every read. Nothing in this
        /// class stores them.
        /// </summary>
        internal double UpdateIcon
        {
            get
            {
                return PaneScopeAspectDesigner.ReduceAspect(1622021);
            }
        }

        internal double JoinFile
        {
            get
            {
                return PaneScopeAspectDesigner.ReduceAspect(1622029);
            }
        }

        internal bool SaveActivator
        {
            get
            {
                return PaneScopeAspectDesigner.HideSolution(1622037) != 0;
            }
        }

        /// <summary>
        /// Returns null when the tag is absent, because TryGetValue leaves the out value at its
        /// default. Callers cast the result with "as" and test for null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GroupScope HideTreeNode(int firstContainer)
        {
            GroupScope result = null;
            addressSet.TryGetValue(firstContainer, out result);
            return result;
        }

        /// <summary>
        /// Packs the two arguments into one key by shifting the first and adding the second. It
        /// then searches each page of the ToolbarSet sub-table in array order and returns the first
        /// hit. A miss on every page returns a fixed constant, not the zero that TryGetValue leaves
        /// behind.
        /// </summary>
        internal short DeployRegistry(int firstContainer, int activeAddress)
        {
            short result = (short)PaneScopeAspectDesigner.HideSolution(1622041);
            int key = (firstContainer << PaneScopeAspectDesigner.HideSolution(1622045)) + activeAddress;
            ToolbarSet toolbars = this.HideTreeNode(PaneScopeAspectDesigner.HideSolution(1622049)) as ToolbarSet;
            for (int index = PaneScopeAspectDesigner.HideSolution(1622053); index < toolbars.IncreasePage.Length; index += PaneScopeAspectDesigner.HideSolution(1622057))
            {
                if (toolbars.IncreasePage[index].EnableMethod.TryGetValue(key, out result))
                {
                    return result;
                }
            }
            return (short)PaneScopeAspectDesigner.HideSolution(1622061);
        }

        /// <summary>
        /// Bounds-checked read from DeployDrive. When the index fails the range test, the preset
        /// default is returned instead of throwing.
        /// </summary>
        internal int CleanPage(int firstContainer)
        {
            int result = PaneScopeAspectDesigner.HideSolution(1622065);
            if ((firstContainer < PaneScopeAspectDesigner.HideSolution(1622069) ? PaneScopeAspectDesigner.HideSolution(1622073) : (firstContainer < addressMap.DeployDrive.Length ? 1 : 0)) != 0)
            {
                result = addressMap.DeployDrive[firstContainer];
            }
            return result;
        }

        /// <summary>
        /// Rewrites the caller's array in place, so the caller sees the mapped values. Each element
        /// is replaced by its DeployDrive entry when in range, and by a fixed constant otherwise.
        /// </summary>
        internal void ExitReference(int[] firstContainer)
        {
            for (int index = PaneScopeAspectDesigner.HideSolution(1622077); index < firstContainer.Length; index += PaneScopeAspectDesigner.HideSolution(1622093))
            {
                if ((firstContainer[index] < PaneScopeAspectDesigner.HideSolution(1622081) ? PaneScopeAspectDesigner.HideSolution(1622085) : (firstContainer[index] < addressMap.DeployDrive.Length ? 1 : 0)) != 0)
                {
                    firstContainer[index] = addressMap.DeployDrive[firstContainer[index]];
                }
                else
                {
                    firstContainer[index] = PaneScopeAspectDesigner.HideSolution(1622089);
                }
            }
        }

        /// <summary>
        /// BuildDialog fills the pair starting from preset values, and the result is added to the
        /// caller's position. For example, x 100 and y 50 with a returned pair of 12 and -4 become
        /// 112 and 46.
        /// </summary>
        internal void OpenDeployment(int firstContainer, ref int activeAddress, ref int userDataDisposed)
        {
            int horizontal = PaneScopeAspectDesigner.HideSolution(1622097);
            int vertical = PaneScopeAspectDesigner.HideSolution(1622101);
            this.BuildDialog(firstContainer, ref horizontal, ref vertical);
            activeAddress = activeAddress + horizontal;
            userDataDisposed = userDataDisposed + vertical;
        }

        /// <summary>
        /// Same shape as OpenDeployment, but the offset pair comes from AttachAspect instead of
        /// BuildDialog.
        /// </summary>
        internal void DisposeDirectory(int firstContainer, ref int activeAddress, ref int userDataDisposed)
        {
            int horizontal = PaneScopeAspectDesigner.HideSolution(1622105);
            int vertical = PaneScopeAspectDesigner.HideSolution(1622109);
            this.AttachAspect(firstContainer, ref horizontal, ref vertical);
            activeAddress = activeAddress + horizontal;
            userDataDisposed = userDataDisposed + vertical;
        }
        /// <summary>
        /// Subtracts the BuildDialog pair, the reverse of OpenDeployment, so calling both with the
        /// same glyph returns the position to where it started.
        /// </summary>
        internal void CheckDisk(int firstContainer, ref int activeAddress, ref int userDataDisposed)
        {
            int horizontal = PaneScopeAspectDesigner.HideSolution(1622113);
            int vertical = PaneScopeAspectDesigner.HideSolution(1622117);
            this.BuildDialog(firstContainer, ref horizontal, ref vertical);
            activeAddress = activeAddress - horizontal;
            userDataDisposed = userDataDisposed - vertical;
        }

        /// <summary>
        /// Reverse of DisposeDirectory: the pair from AttachAspect is subtracted from the caller's
        /// position.
        /// </summary>
        internal void ShowBookmark(int firstContainer, ref int activeAddress, ref int userDataDisposed)
        {
            int horizontal = PaneScopeAspectDesigner.HideSolution(1622121);
            int vertical = PaneScopeAspectDesigner.HideSolution(1622125);
            this.AttachAspect(firstContainer, ref horizontal, ref vertical);
            activeAddress = activeAddress - horizontal;
            userDataDisposed = userDataDisposed - vertical;
        }

        /// <summary>
        /// Overwrites both outputs rather than adjusting them. The horizontal value is the
        /// CleanPage entry divided with integer division, so any remainder is dropped. The vertical
        /// value comes from DeleteProject.
        /// </summary>
        internal void BatchBuildDeployment(int firstContainer, ref int activeAddress, ref int userDataDisposed)
        {
            activeAddress = this.CleanPage(firstContainer) / PaneScopeAspectDesigner.HideSolution(1622153);
            userDataDisposed = this.DeleteProject();
        }

        /// <summary>
        /// Uses generatorCache.CloseNetwork when that object exists. Otherwise it scales ListConfig
        /// by a factor, and the cast to int truncates, so 799.8 becomes 799.
        /// </summary>
        internal int DeleteProject()
        {
            int result;
            if (generatorCache != null)
            {
                result = generatorCache.CloseNetwork;
            }
            else
                result = (int)(this.ListConfig * PaneScopeAspectDesigner.ReduceAspect(1622157));
            return result;
        }

        /// <summary>
        /// Returns a fixed value for one reserved index. Indices past the end of BuildPackage fall
        /// back to an entry counted back from the end, or to a constant when the array is too short
        /// for that. Indices in range are read directly.
        /// </summary>
        internal int ReplaceTemplate(int firstContainer)
        {
            if (firstContainer == PaneScopeAspectDesigner.HideSolution(1622165))
            {
                return PaneScopeAspectDesigner.HideSolution(1622169);
            }
            else if ((firstContainer < addressMap.BuildPackage.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1622173))
            {
                if ((uint)addressMap.BuildPackage.Length <= (uint)PaneScopeAspectDesigner.HideSolution(1622177))
                {
                    return PaneScopeAspectDesigner.HideSolution(1622185);
                }
                else
                    return addressMap.BuildPackage[addressMap.BuildPackage.Length - PaneScopeAspectDesigner.HideSolution(1622181)];
            }
            else
                return addressMap.BuildPackage[firstContainer];
        }

        /// <summary>
        /// Same reserved-index, past-the-end and in-range rules as ReplaceTemplate, applied to
        /// DeployDrive and returning a ushort.
        /// </summary>
        internal ushort JoinForm(int firstContainer)
        {
            if (firstContainer == PaneScopeAspectDesigner.HideSolution(1622189))
            {
                return (ushort)PaneScopeAspectDesigner.HideSolution(1622193);
            }
            else if ((firstContainer < addressMap.DeployDrive.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1622197))
            {
                if ((uint)addressMap.DeployDrive.Length <= (uint)PaneScopeAspectDesigner.HideSolution(1622201))
                {
                    return (ushort)PaneScopeAspectDesigner.HideSolution(1622209);
                }
                else
                    return addressMap.DeployDrive[addressMap.DeployDrive.Length - PaneScopeAspectDesigner.HideSolution(1622205)];
            }
            else
                return addressMap.DeployDrive[firstContainer];
        }

        /// <summary>
        /// SortConfig and FindQueue differ only in which long multiplier they pass, and the two
        /// start out equal.
        /// </summary>
        internal int SortConfig(short firstContainer)
        {
            return this.IncreaseDevice(firstContainer, nameSet);
        }

        internal int FindQueue(short firstContainer)
        {
            return this.IncreaseDevice(firstContainer, outputLength);
        }

        /// <summary>
        /// Fixed-point scaling: the short is multiplied by the long multiplier, a rounding term is
        /// added and the sum is shifted right. The product is computed in long, so it cannot
        /// overflow int before the shift.
        /// </summary>
        private int IncreaseDevice(short firstContainer, long activeAddress)
        {
            return (int)((firstContainer * activeAddress + PaneScopeAspectDesigner.HideSolution(1622213)) >> PaneScopeAspectDesigner.HideSolution(1622217));
        }

        /// <summary>
        /// colorMap is a double, so overload resolution picks the double IncreaseDevice here. The
        /// result is a plain product with no rounding or shift.
        /// </summary>
        internal double DisableAspect(short firstContainer)
        {
            return this.IncreaseDevice(firstContainer, colorMap);
        }

        internal double ChangeVector(short firstContainer)
        {
            return this.IncreaseDevice(firstContainer, parentFont);
        }

        /// <summary>
        /// Plain multiplication. Unlike the long overload, it adds no rounding term and does no
        /// shift.
        /// </summary>
        private double IncreaseDevice(short firstContainer, double activeAddress)
        {
            return firstContainer * activeAddress;
        }

        /// <summary>
        /// Maps the code with no settings object and reduces the result to a bool by comparing it
        /// with constants.
        /// </summary>
        internal bool DisconnectDirectory(int firstContainer)
        {
            return (this.HidePartition(firstContainer, null) == PaneScopeAspectDesigner.HideSolution(1622221) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1622225);
        }

        /// <summary>
        /// The char widens to int when it is passed to HidePartition, so this and the int overloads
        /// share one mapping path.
        /// </summary>
        internal int ReplaceServer(char firstContainer, MenuItemSettings activeAddress)
        {
            return this.HidePartition(firstContainer, activeAddress);
        }

        /// <summary>
        /// Maps each code into a new array of the same length, so the caller's input is not
        /// changed. When settings are given and allow it, the glyphs are narrowed to ushort,
        /// rewritten by ConnectBitmap, and adopted or discarded depending on how the returned
        /// length compares with the original.
        /// </summary>
        internal int[] UpdatePage(int[] firstContainer, MenuItemSettings activeAddress)
        {
            int[] glyphs = new int[firstContainer.Length];
            for (int index = PaneScopeAspectDesigner.HideSolution(1622374); index < firstContainer.Length; index += PaneScopeAspectDesigner.HideSolution(1622378))
            {
                glyphs[index] = this.HidePartition(firstContainer[index], activeAddress);
            }
            if (activeAddress != null)
            {
                if ((!activeAddress.CleanEditor ? PaneScopeAspectDesigner.HideSolution(1622382) : (lockAvailable != null ? 1 : 0)) != 0)
                {
                    // The cast to ushort keeps only the low 16 bits of each glyph value.
                    ushort[] converted = new ushort[glyphs.Length];
                    for (int position = PaneScopeAspectDesigner.HideSolution(1622386); position < glyphs.Length; position += PaneScopeAspectDesigner.HideSolution(1622390))
                    {
                        converted[position] = (ushort)glyphs[position];
                    }
                    converted = lockAvailable.ConnectBitmap(converted);
                    if ((converted.Length == glyphs.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1622394))
                    {
                        glyphs = new int[converted.Length];
                        for (int slot = PaneScopeAspectDesigner.HideSolution(1622398); slot < glyphs.Length; slot += PaneScopeAspectDesigner.HideSolution(1622402))
                        {
                            glyphs[slot] = converted[slot];
                        }
                    }
                }
            }
            return glyphs;
        }

        /// <summary>
        /// Replaces any existing entry for this glyph with a fresh array holding one preset value.
        /// </summary>
        internal void ReplaceActivity(int firstContainer)
        {
            int[] values = new int[PaneScopeAspectDesigner.HideSolution(1622406)];
            values[PaneScopeAspectDesigner.HideSolution(1622410)] = PaneScopeAspectDesigner.HideSolution(1622414);
            colorSet[firstContainer] = values;
        }

        /// <summary>
        /// Applies the single-glyph rule to each element. Duplicates simply rewrite the same key.
        /// </summary>
        internal void ReplaceActivity(int[] firstContainer)
        {
            for (int index = PaneScopeAspectDesigner.HideSolution(1622418); index < firstContainer.Length; index += PaneScopeAspectDesigner.HideSolution(1622434))
            {
                int[] values = new int[PaneScopeAspectDesigner.HideSolution(1622422)];
                values[PaneScopeAspectDesigner.HideSolution(1622426)] = PaneScopeAspectDesigner.HideSolution(1622430);
                this.colorSet[firstContainer[index]] = values;
            }
        }

        /// <summary>
        /// Converts the text to codes through TemplateTable and maps each code to a glyph. Glyphs
        /// that pass the check are recorded with either a value fetched from VectorResolver, for
        /// codes inside a range, or the code itself. When two codes reach the same glyph, the later
        /// one wins.
        /// </summary>
        internal void ReplaceActivity(string firstContainer, MenuItemSettings activeAddress)
        {
            int[] codes = TemplateTable.HideSolution(firstContainer);
            for (int index = PaneScopeAspectDesigner.HideSolution(1622438); index < codes.Length; index += PaneScopeAspectDesigner.HideSolution(1622482))
            {
                int glyph = this.HidePartition(codes[index], activeAddress);
                if ((glyph < PaneScopeAspectDesigner.HideSolution(1622442) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1622446))
                {
                    int[] values;
                    if ((codes[index] < PaneScopeAspectDesigner.HideSolution(1622450) ? PaneScopeAspectDesigner.HideSolution(1622458) : (codes[index] < PaneScopeAspectDesigner.HideSolution(1622454) ? 1 : 0)) != 0)
                    {
                        values = new int[PaneScopeAspectDesigner.HideSolution(1622462)];
                        values[PaneScopeAspectDesigner.HideSolution(1622466)] = VectorResolver.Allocate.QuoteReference(codes[index])[PaneScopeAspectDesigner.HideSolution(1622470)];
                    }
                    else
                    {
                        values = new int[PaneScopeAspectDesigner.HideSolution(1622474)];
                        values[PaneScopeAspectDesigner.HideSolution(1622478)] = codes[index];
                    }
                    this.colorSet[glyph] = values;
                }
            }
        }

        /// <summary>
        /// Stores the caller's array by reference. Arrays are reference types, so changes the
        /// caller makes later show up in colorSet.
        /// </summary>
        internal void CopyDomain(int firstContainer, int[] activeAddress)
        {
            this.colorSet[firstContainer] = activeAddress;
        }
        /// <summary>
        /// The flag must be copied into the builder before DisconnectXmlFile runs and read back
        /// afterwards, so any change the builder makes is kept. Output goes to firstContainer only
        /// when the builder exposes a writer.
        /// </summary>
        internal DeploymentOptions GeneratePage(DeploymentOptions firstContainer)
        {
            ConditionEventArgs builder = new ConditionEventArgs(this, colorSet);
            builder.QuoteReference = valuesPosition;
            DeploymentOptions result = builder.DisconnectXmlFile();
            if (builder.EnablePage != null)
            {
                builder.EnablePage.WriteTo(firstContainer);
            }
            valuesPosition = builder.QuoteReference;
            return result;
        }

        /// <summary>
        /// Needs both the offset sub-table and the data sub-table, and returns null when either is
        /// missing. Glyph i spans offsets[i] up to offsets[i+1], so the index must leave room for
        /// that next entry. Ranges that are too short yield null. Any exception while decoding is
        /// swallowed, and the outline built so far is returned.
        /// </summary>
        internal ActivatorType FindEmulator(int firstContainer)
        {
            ActivatorType result = null;
            PartitionResolver resolver = this.HideTreeNode(PaneScopeAspectDesigner.HideSolution(1622486)) as PartitionResolver;
            ToolboxQueue queue = this.HideTreeNode(PaneScopeAspectDesigner.HideSolution(1622490)) as ToolboxQueue;
            if ((queue == null ? PaneScopeAspectDesigner.HideSolution(1622494) : (resolver != null ? 1 : 0)) != 0)
            {
                uint[] offsets = queue.ListServer;
                try
                {
                    if ((!(firstContainer >= PaneScopeAspectDesigner.HideSolution(1622498) && offsets != null) ? PaneScopeAspectDesigner.HideSolution(1622506) : (firstContainer < offsets.Length - PaneScopeAspectDesigner.HideSolution(1622502) ? 1 : 0)) != 0)
                    {
                        uint start = offsets[firstContainer];
                        uint end = offsets[firstContainer + PaneScopeAspectDesigner.HideSolution(1622510)];
                        if (end - start > (uint)PaneScopeAspectDesigner.HideSolution(1622514))
                        {
                            result = new ActivatorType();
                            MemoryStream stream = new MemoryStream(resolver.SearchToolbar);
                            stream.Seek(offsets[firstContainer], (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1622518));
                            // The contour count decides the path. Values above the threshold go to
                            // the simple decoder, and the rest go to the component decoder.
                            short contourCount = RegistryQueue.Join(stream, userDataDisposed);
                            if (contourCount > PaneScopeAspectDesigner.HideSolution(1622522))
                            {
                                this.RemoveAction(stream, offsets, firstContainer, result, null);
                            }
                            else
                            {
                                this.SelectProcess(stream, offsets, result);
                            }
                        }
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// Decodes one glyph into the currentNode outline, optionally transformed. The parameters
        /// addressSet, currentNode and userDataDisposed hide the fields of the same names, so the
        /// scratch buffer is reached through this.userDataDisposed. An index outside the offset
        /// list, or a contour count outside the accepted range, returns without adding anything.
        /// </summary>
        private void RemoveAction(Stream firstContainer, uint[] activeAddress, int userDataDisposed, ActivatorType currentNode, ProjectLayout addressSet)
        {
            if ((userDataDisposed < PaneScopeAspectDesigner.HideSolution(1622526) ? PaneScopeAspectDesigner.HideSolution(1622534) : ((userDataDisposed < activeAddress.Length ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1622530) ? 1 : 0)) != 0)
            {
                return;
            }
            firstContainer.Seek(activeAddress[userDataDisposed], (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1622538));
            short contourCount = RegistryQueue.Join(firstContainer, this.userDataDisposed);
            if ((contourCount <= PaneScopeAspectDesigner.HideSolution(1622542) ? PaneScopeAspectDesigner.HideSolution(1622550) : (contourCount > PaneScopeAspectDesigner.HideSolution(1622546) ? 1 : 0)) != 0)
            {
                return;
            }
            // Four header values are read and discarded so that the stream reaches the per-contour
            // data.
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            // These entries are appended after the real points and take part in the optional x
            // shift below. They keep whatever values OutlineStack's constructor gives them.
            OutlineStack[] phantoms = new OutlineStack[PaneScopeAspectDesigner.HideSolution(1622554)];
            phantoms[PaneScopeAspectDesigner.HideSolution(1622558)] = new OutlineStack();
            phantoms[PaneScopeAspectDesigner.HideSolution(1622562)] = new OutlineStack();
            phantoms[PaneScopeAspectDesigner.HideSolution(1622566)] = new OutlineStack();
            phantoms[PaneScopeAspectDesigner.HideSolution(1622570)] = new OutlineStack();
            int point = PaneScopeAspectDesigner.HideSolution(1622574);
            // One end index per contour. The last one sets the point count, so the loop must read
            // exactly contourCount entries.
            ushort[] endPoints = new ushort[contourCount];
            point = PaneScopeAspectDesigner.HideSolution(1622578);
            while (point < contourCount)
            {
                endPoints[point] = RegistryQueue.SplitBookmark(firstContainer, this.userDataDisposed);
                point += PaneScopeAspectDesigner.HideSolution(1622582);
            }
            // The instruction length is read and then used to move the stream past the
            // instructions, so the next reads start at the flag bytes.
            int instructionLength = RegistryQueue.SplitBookmark(firstContainer, this.userDataDisposed);
            firstContainer.Seek(instructionLength, (SeekOrigin)PaneScopeAspectDesigner.HideSolution(1622586));
            int pointCount = endPoints[endPoints.Length - PaneScopeAspectDesigner.HideSolution(1622590)] + PaneScopeAspectDesigner.HideSolution(1622594);
            // Extra slots past pointCount hold the appended entries copied in after decoding.
            OutlineStack[] points = new OutlineStack[pointCount + PaneScopeAspectDesigner.HideSolution(1622598)];
            byte[] flags = new byte[pointCount + PaneScopeAspectDesigner.HideSolution(1622602)];
            point = PaneScopeAspectDesigner.HideSolution(1622606);
            byte flag, repeat;
            // A flag byte with the repeat bit set is followed by a count, and that flag is copied
            // to that many following points. For example, a flag at point 5 with count 3 also
            // fills points 6, 7 and 8. The bound check stops counts that overrun the point total
            // from writing past the arrays.
            while (point < pointCount)
            {
                flag = (byte)RegistryQueue.AddProcess(firstContainer);
                flags[point] = flag;
                points[point] = new OutlineStack();
                if ((flags[point] & PaneScopeAspectDesigner.HideSolution(1622610)) == PaneScopeAspectDesigner.HideSolution(1622614))
                {
                    repeat = (byte)RegistryQueue.AddProcess(firstContainer);
                    while (repeat > PaneScopeAspectDesigner.HideSolution(1622626))
                    {
                        point += PaneScopeAspectDesigner.HideSolution(1622618);
                        if (point < pointCount)
                        {
                            flags[point] = flag;
                            points[point] = new OutlineStack();
                        }
                        repeat = (byte)(repeat - PaneScopeAspectDesigner.HideSolution(1622622));
                    }
                }
                point += PaneScopeAspectDesigner.HideSolution(1622630);
            }
            // X pass: each point adds a delta to a running total. The delta is either a byte whose
            // sign comes from another flag bit, or a short, or the preset default when neither bit
            // applies. For example, deltas of 10, -3 and 0 give x values of 10, 7 and 7.
            int delta = PaneScopeAspectDesigner.HideSolution(1622634);
            int coordinate = PaneScopeAspectDesigner.HideSolution(1622638);
            point = PaneScopeAspectDesigner.HideSolution(1622642);
            while (point < pointCount)
            {
                delta = PaneScopeAspectDesigner.HideSolution(1622646);
                if ((uint)(flags[point] & PaneScopeAspectDesigner.HideSolution(1622650)) > (uint)PaneScopeAspectDesigner.HideSolution(1622654))
                {
                    delta = RegistryQueue.AddProcess(firstContainer);
                    if ((flags[point] & PaneScopeAspectDesigner.HideSolution(1622658)) == PaneScopeAspectDesigner.HideSolution(1622662))
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[point] & PaneScopeAspectDesigner.HideSolution(1622666)) == PaneScopeAspectDesigner.HideSolution(1622670))
                {
                    delta = RegistryQueue.Join(firstContainer, this.userDataDisposed);
                }
                coordinate += delta;
                points[point].HideSolution = coordinate;
                // Masking clears the flag bits this pass has consumed, so the Y pass and
                // DisableProject see only the bits still needed.
                flags[point] = (byte)(flags[point] & PaneScopeAspectDesigner.HideSolution(1622674));
                point += PaneScopeAspectDesigner.HideSolution(1622678);
            }
            // Y pass, using the same delta scheme with a separate running total. The result is
            // stored in OrderPackage.
            delta = PaneScopeAspectDesigner.HideSolution(1622682);
            coordinate = PaneScopeAspectDesigner.HideSolution(1622686);
            point = PaneScopeAspectDesigner.HideSolution(1622690);
            while (point < pointCount)
            {
                delta = PaneScopeAspectDesigner.HideSolution(1622694);
                if ((uint)(flags[point] & PaneScopeAspectDesigner.HideSolution(1622698)) > (uint)PaneScopeAspectDesigner.HideSolution(1622702))
                {
                    delta = RegistryQueue.AddProcess(firstContainer);
                    if ((flags[point] & PaneScopeAspectDesigner.HideSolution(1622706)) == PaneScopeAspectDesigner.HideSolution(1622710))
                    {
                        delta = -delta;
                    }
                }
                else if ((flags[point] & PaneScopeAspectDesigner.HideSolution(1622714)) == PaneScopeAspectDesigner.HideSolution(1622718))
                {
                    delta = RegistryQueue.Join(firstContainer, this.userDataDisposed);
                }
                coordinate += delta;
                points[point].OrderPackage = coordinate;
                flags[point] = (byte)(flags[point] & PaneScopeAspectDesigner.HideSolution(1622722));
                point += PaneScopeAspectDesigner.HideSolution(1622726);
            }
            // The appended entries are copied after the real points and the count grows to include
            // them. When the test on one entry's x passes, every x value is shifted by that
            // entry's x.
            Array.Copy(phantoms, PaneScopeAspectDesigner.HideSolution(1622730), points, pointCount, PaneScopeAspectDesigner.HideSolution(1622734));
            pointCount += PaneScopeAspectDesigner.HideSolution(1622738);
            if ((phantoms[PaneScopeAspectDesigner.HideSolution(1622742)].HideSolution == PaneScopeAspectDesigner.ReduceAspect(1622746) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1622754))
            {
                double offset = phantoms[PaneScopeAspectDesigner.HideSolution(1622758)].HideSolution;
                point = PaneScopeAspectDesigner.HideSolution(1622762);
                while (point < pointCount)
                {
                    points[point].HideSolution = points[point].HideSolution - offset;
                    point += PaneScopeAspectDesigner.HideSolution(1622766);
                }
            }
            // Only SelectProcess passes a transform, so simple glyphs reached straight from
            // FindEmulator skip this step.
            if (addressSet != null)
            {
                addressSet.CopyConfig(points);
            }
            // A failure while building or appending this glyph's path is swallowed, so the glyph
            // adds nothing to the outline.
            try
            {
                ActivatorType outline = this.DisableProject(endPoints, points, flags);
                currentNode.CleanEditor(outline);
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Reads component records until the "more" bit in a record's flags is clear. Each record
        /// gives flags, a glyph index, offsets read as shorts or signed bytes depending on a flag
        /// bit, and one, two or four scale values.
        /// </summary>
        private void SelectProcess(Stream firstContainer, uint[] activeAddress, ActivatorType userDataDisposed)
        {
            ServerStack component = null;
            ushort componentFlags = (ushort)PaneScopeAspectDesigner.HideSolution(1622770);
            List<ServerStack> components = new List<ServerStack>();
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            RegistryQueue.Join(firstContainer, this.userDataDisposed);
            do
            {
                component = new ServerStack();
                components.Add(component);
                componentFlags = RegistryQueue.SplitBookmark(firstContainer, this.userDataDisposed);
                component.firstContainer = componentFlags;
                component.activeAddress = RegistryQueue.SplitBookmark(firstContainer, this.userDataDisposed);
                // Default scale values used when a record carries no scale fields.
                component.addressSet = PaneScopeAspectDesigner.ReduceAspect(1622774);
                component.queryHeader = PaneScopeAspectDesigner.ReduceAspect(1622782);
                if ((componentFlags & PaneScopeAspectDesigner.HideSolution(1622790)) == PaneScopeAspectDesigner.HideSolution(1622794))
                {
                    component.userDataDisposed = RegistryQueue.Join(firstContainer, this.userDataDisposed);
                    component.currentNode = RegistryQueue.Join(firstContainer, this.userDataDisposed);
                }
                else
                {
                    component.userDataDisposed = (sbyte)RegistryQueue.AddProcess(firstContainer);
                    component.currentNode = (sbyte)RegistryQueue.AddProcess(firstContainer);
                }
                if ((componentFlags & PaneScopeAspectDesigner.HideSolution(1622798)) == PaneScopeAspectDesigner.HideSolution(1622802))
                {
                    component.addressSet = RegistryQueue.BuildDomain(firstContainer, this.userDataDisposed);
                    component.queryHeader = component.addressSet;
                }
                else if ((componentFlags & PaneScopeAspectDesigner.HideSolution(1622806)) == PaneScopeAspectDesigner.HideSolution(1622810))
                {
                    component.addressSet = RegistryQueue.BuildDomain(firstContainer, this.userDataDisposed);
                    component.queryHeader = RegistryQueue.BuildDomain(firstContainer, this.userDataDisposed);
                }
                else if (((componentFlags & PaneScopeAspectDesigner.HideSolution(1622814)) == PaneScopeAspectDesigner.HideSolution(1622818) ? PaneScopeAspectDesigner.HideSolution(1622826) : (componentFlags == PaneScopeAspectDesigner.HideSolution(1622822) ? 1 : 0)) != 0)
                {
                    component.addressSet = RegistryQueue.BuildDomain(firstContainer, this.userDataDisposed);
                    component.addressMap = RegistryQueue.BuildDomain(firstContainer, this.userDataDisposed);
                    component.timer = RegistryQueue.BuildDomain(firstContainer, this.userDataDisposed);
                    component.queryHeader = RegistryQueue.BuildDomain(firstContainer, this.userDataDisposed);
                }
            } while ((uint)(componentFlags & PaneScopeAspectDesigner.HideSolution(1622830)) > (uint)PaneScopeAspectDesigner.HideSolution(1622834));
            // These are declared outside the loop, so a component that sets no offset or scale
            // reuses the values left by the previous component rather than resetting.
            double scaleX = PaneScopeAspectDesigner.ReduceAspect(1622838);
            double shearX = PaneScopeAspectDesigner.ReduceAspect(1622846);
            double shearY = PaneScopeAspectDesigner.ReduceAspect(1622854);
            double scaleY = PaneScopeAspectDesigner.ReduceAspect(1622862);
            double offsetX = PaneScopeAspectDesigner.ReduceAspect(1622870);
            double offsetY = PaneScopeAspectDesigner.ReduceAspect(1622878);
            for (int index = PaneScopeAspectDesigner.HideSolution(1622886); index < components.Count; index += PaneScopeAspectDesigner.HideSolution(1622934))
            {
                component = components[index];
                if ((component.firstContainer & PaneScopeAspectDesigner.HideSolution(1622890)) == PaneScopeAspectDesigner.HideSolution(1622894))
                {
                    offsetX = component.userDataDisposed;
                    offsetY = component.currentNode;
                }
                // One scale branch applies to either the single-value or the two-value form. In
                // the single form queryHeader was copied from addressSet during reading, so both
                // axes scale equally.
                if (((component.firstContainer & PaneScopeAspectDesigner.HideSolution(1622898)) == PaneScopeAspectDesigner.HideSolution(1622902) ? PaneScopeAspectDesigner.HideSolution(1622914) : ((component.firstContainer & PaneScopeAspectDesigner.HideSolution(1622906)) == PaneScopeAspectDesigner.HideSolution(1622910) ? 1 : 0)) != 0)
                {
                    scaleX = component.addressSet;
                    scaleY = component.queryHeader;
                }
                // The four-value form also sets the two cross terms and both offsets, overriding
                // what the earlier branches set.
                if (((component.firstContainer & PaneScopeAspectDesigner.HideSolution(1622918)) == PaneScopeAspectDesigner.HideSolution(1622922) ? PaneScopeAspectDesigner.HideSolution(1622930) : (component.firstContainer == PaneScopeAspectDesigner.HideSolution(1622926) ? 1 : 0)) != 0)
                {
                    offsetX = component.userDataDisposed;
                    offsetY = component.currentNode;
                    scaleX = component.addressSet;
                    shearX = component.addressMap;
                    shearY = component.timer;
                    scaleY = component.queryHeader;
                }
                // Each component glyph is decoded into the same outline, in the order the records
                // were read.
                ProjectLayout transform = new ProjectLayout(scaleX, shearX, shearY, scaleY, offsetX, offsetY);
                this.RemoveAction(firstContainer, activeAddress, component.activeAddress, userDataDisposed, transform);
            }
        }

        /// <summary>
        /// Turns decoded points into path commands contour by contour, scaling every coordinate by
        /// the ratio of two constants. A bad point kind anywhere returns null, so the whole glyph
        /// is discarded rather than a partial path. The closing call on the outline runs only when
        /// every contour succeeds.
        /// </summary>
        private ActivatorType DisableProject(ushort[] firstContainer, OutlineStack[] activeAddress, byte[] userDataDisposed)
        {
            ActivatorType outline = new ActivatorType();
            int current = PaneScopeAspectDesigner.HideSolution(1622938);
            for (int contour = PaneScopeAspectDesigner.HideSolution(1622942); contour < firstContainer.Length; contour += PaneScopeAspectDesigner.HideSolution(1623590))
            {
                bool closePending = PaneScopeAspectDesigner.HideSolution(1622946) != 0;
                int last = firstContainer[contour];
                double startX = activeAddress[current].HideSolution;
                double startY = activeAddress[current].OrderPackage;
                double lastX = activeAddress[last].HideSolution;
                double lastY = activeAddress[last].OrderPackage;
                double controlX = startX;
                double controlY = startY;
                byte kind = (byte)(userDataDisposed[current] & PaneScopeAspectDesigner.HideSolution(1622950));
                // When the first point is a control point, the contour starts at the last point if
                // that point is not a control, and the end index moves back by one. Otherwise it
                // starts at the midpoint of the first and last points. The current index steps
                // back so the loop revisits the first point.
                if (kind == PaneScopeAspectDesigner.HideSolution(1622954))
                {
                    return null;
                }
                else if (kind == PaneScopeAspectDesigner.HideSolution(1622958))
                {
                    if ((userDataDisposed[last] & PaneScopeAspectDesigner.HideSolution(1622962)) == PaneScopeAspectDesigner.HideSolution(1622966))
                    {
                        startX = lastX;
                        startY = lastY;
                        last -= PaneScopeAspectDesigner.HideSolution(1622970);
                    }
                    else
                    {
                        startX = (startX + lastX) / PaneScopeAspectDesigner.ReduceAspect(1622974);
                        startY = (startY + lastY) / PaneScopeAspectDesigner.ReduceAspect(1622982);
                        lastX = startX;
                        lastY = startY;
                    }
                    current -= PaneScopeAspectDesigner.HideSolution(1622990);
                }
                outline.UncheckEmulator(startX * PaneScopeAspectDesigner.ReduceAspect(1622994) / PaneScopeAspectDesigner.ReduceAspect(1623002), startY * PaneScopeAspectDesigner.ReduceAspect(1623010) / PaneScopeAspectDesigner.ReduceAspect(1623018));
                // Walks the points after the start, emitting a straight segment, a run of control
                // points or a two-control curve depending on each point's kind.
                while (current < last)
                {
                    current += PaneScopeAspectDesigner.HideSolution(1623026);
                    kind = (byte)(userDataDisposed[current] & PaneScopeAspectDesigner.HideSolution(1623030));
                    if (kind == PaneScopeAspectDesigner.HideSolution(1623034))
                    {
                        outline.DeployProject(activeAddress[current].HideSolution * PaneScopeAspectDesigner.ReduceAspect(1623038) / PaneScopeAspectDesigner.ReduceAspect(1623046), activeAddress[current].OrderPackage * PaneScopeAspectDesigner.ReduceAspect(1623054) / PaneScopeAspectDesigner.ReduceAspect(1623062));
                    }
                    else if (kind == PaneScopeAspectDesigner.HideSolution(1623070))
                    {
                        // Consecutive control points are joined through their midpoints. For
                        // example, controls at (0,0) and (10,4) produce a segment ending at (5,2).
                        // A non-control point ends the run with a segment to that point, and a
                        // kind above the range aborts the whole glyph.
                        bool finished = PaneScopeAspectDesigner.HideSolution(1623074) != 0;
                        controlX = activeAddress[current].HideSolution;
                        controlY = activeAddress[current].OrderPackage;
                        while (current < last)
                        {
                            current += PaneScopeAspectDesigner.HideSolution(1623078);
                            kind = (byte)(userDataDisposed[current] & PaneScopeAspectDesigner.HideSolution(1623082));
                            double nextX = activeAddress[current].HideSolution;
                            double nextY = activeAddress[current].OrderPackage;
                            if (kind == PaneScopeAspectDesigner.HideSolution(1623086))
                            {
                                outline.SearchConnection(controlX * PaneScopeAspectDesigner.ReduceAspect(1623090) / PaneScopeAspectDesigner.ReduceAspect(1623098), controlY * PaneScopeAspectDesigner.ReduceAspect(1623106) / PaneScopeAspectDesigner.ReduceAspect(1623114), nextX * PaneScopeAspectDesigner.ReduceAspect(1623122) / PaneScopeAspectDesigner.ReduceAspect(1623130), nextY * PaneScopeAspectDesigner.ReduceAspect(1623138) / PaneScopeAspectDesigner.ReduceAspect(1623146));
                                finished = PaneScopeAspectDesigner.HideSolution(1623154) != 0;
                                break;
                            }
                            else if (kind > (uint)PaneScopeAspectDesigner.HideSolution(1623158))
                            {
                                return null;
                            }
                            double midX = (controlX + nextX) / PaneScopeAspectDesigner.ReduceAspect(1623162);
                            double midY = (controlY + nextY) / PaneScopeAspectDesigner.ReduceAspect(1623170);
                            outline.SearchConnection(controlX * PaneScopeAspectDesigner.ReduceAspect(1623178) / PaneScopeAspectDesigner.ReduceAspect(1623186), controlY * PaneScopeAspectDesigner.ReduceAspect(1623194) / PaneScopeAspectDesigner.ReduceAspect(1623202), midX * PaneScopeAspectDesigner.ReduceAspect(1623210) / PaneScopeAspectDesigner.ReduceAspect(1623218), midY * PaneScopeAspectDesigner.ReduceAspect(1623226) / PaneScopeAspectDesigner.ReduceAspect(1623234));
                            controlX = nextX;
                            controlY = nextY;
                        }
                        // When the run met a non-control point, the walk goes on with the next
                        // point. When the contour ran out instead, the last control is joined back
                        // to the start and the contour is closed.
                        if (finished)
                        {
                            continue;
                        }
                        outline.SearchConnection(controlX * PaneScopeAspectDesigner.ReduceAspect(1623242) / PaneScopeAspectDesigner.ReduceAspect(1623250), controlY * PaneScopeAspectDesigner.ReduceAspect(1623258) / PaneScopeAspectDesigner.ReduceAspect(1623266), startX * PaneScopeAspectDesigner.ReduceAspect(1623274) / PaneScopeAspectDesigner.ReduceAspect(1623282), startY * PaneScopeAspectDesigner.ReduceAspect(1623290) / PaneScopeAspectDesigner.ReduceAspect(1623298));
                        closePending = PaneScopeAspectDesigner.HideSolution(1623306) != 0;
                        break;
                    }
                    else
                    {
                        // Requires two points after this one, and a following point of the
                        // expected kind, before building a curve from the two controls. Otherwise
                        // the whole glyph is rejected.
                        if ((current + PaneScopeAspectDesigner.HideSolution(1623310) > last ? PaneScopeAspectDesigner.HideSolution(1623330) : (((userDataDisposed[current + PaneScopeAspectDesigner.HideSolution(1623314)] & PaneScopeAspectDesigner.HideSolution(1623318)) == PaneScopeAspectDesigner.HideSolution(1623322) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1623326) ? 1 : 0)) != 0)
                        {
                            return null;
                        }
                        current += PaneScopeAspectDesigner.HideSolution(1623334);
                        double firstControlX = activeAddress[current - PaneScopeAspectDesigner.HideSolution(1623338)].HideSolution;
                        double firstControlY = activeAddress[current - PaneScopeAspectDesigner.HideSolution(1623342)].OrderPackage;
                        double secondControlX = activeAddress[current - PaneScopeAspectDesigner.HideSolution(1623346)].HideSolution;
                        double secondControlY = activeAddress[current - PaneScopeAspectDesigner.HideSolution(1623350)].OrderPackage;
                        // When the curve reaches past the contour's last point, it ends at the
                        // start point and closes the contour.
                        if ((current > last ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1623354))
                        {
                            double endX = activeAddress[current].HideSolution;
                            double endY = activeAddress[current].OrderPackage;
                            outline.RemoveEmulator(firstControlX * PaneScopeAspectDesigner.ReduceAspect(1623358) / PaneScopeAspectDesigner.ReduceAspect(1623366), firstControlY * PaneScopeAspectDesigner.ReduceAspect(1623374) / PaneScopeAspectDesigner.ReduceAspect(1623382), secondControlX * PaneScopeAspectDesigner.ReduceAspect(1623390) / PaneScopeAspectDesigner.ReduceAspect(1623398), secondControlY * PaneScopeAspectDesigner.ReduceAspect(1623406) / PaneScopeAspectDesigner.ReduceAspect(1623414), endX * PaneScopeAspectDesigner.ReduceAspect(1623422) / PaneScopeAspectDesigner.ReduceAspect(1623430), endY * PaneScopeAspectDesigner.ReduceAspect(1623438) / PaneScopeAspectDesigner.ReduceAspect(1623446));
                        }
                        else
                        {
                            outline.RemoveEmulator(firstControlX * PaneScopeAspectDesigner.ReduceAspect(1623454) / PaneScopeAspectDesigner.ReduceAspect(1623462), firstControlY * PaneScopeAspectDesigner.ReduceAspect(1623470) / PaneScopeAspectDesigner.ReduceAspect(1623478), secondControlX * PaneScopeAspectDesigner.ReduceAspect(1623486) / PaneScopeAspectDesigner.ReduceAspect(1623494), secondControlY * PaneScopeAspectDesigner.ReduceAspect(1623502) / PaneScopeAspectDesigner.ReduceAspect(1623510), startX * PaneScopeAspectDesigner.ReduceAspect(1623518) / PaneScopeAspectDesigner.ReduceAspect(1623526), startY * PaneScopeAspectDesigner.ReduceAspect(1623534) / PaneScopeAspectDesigner.ReduceAspect(1623542));
                            closePending = PaneScopeAspectDesigner.HideSolution(1623550) != 0;
                            break;
                        }
                    }
                }
                // Adds a closing segment back to the start only when the walk did not already end
                // on it.
                if (closePending)
                {
                    outline.DeployProject(startX * PaneScopeAspectDesigner.ReduceAspect(1623554) / PaneScopeAspectDesigner.ReduceAspect(1623562), startY * PaneScopeAspectDesigner.ReduceAspect(1623570) / PaneScopeAspectDesigner.ReduceAspect(1623578));
                }
                // The next contour starts just after this contour's end index. This does not
                // depend on where the walk stopped.
                current = firstContainer[contour] + PaneScopeAspectDesigner.HideSolution(1623586);
            }
            outline.InsertProject();
            return outline;
        }

        /// <summary>
        /// Builds its result from the recorded glyph-to-code map, so only glyphs registered through
        /// ReplaceActivity or CopyDomain are included.
        /// </summary>
        internal ImageCollection DeleteDisk()
        {
            return ViewSet.RemoveAction(this.colorSet);
        }

        /// <summary>
        /// The first flag chooses a random tag from OrderProject or a fixed string. The base name
        /// comes from the MethodScope sub-table when present. The second flag chooses the nested
        /// ProcessMemory form or the flat ToggleAspect form, and the first flag is stored only
        /// after building succeeds.
        /// </summary>
        internal ActivityAttribute GenerateImage(bool firstContainer, bool activeAddress)
        {
            string subsetTag = firstContainer ? this.OrderProject() : ImageOptionsAspectDesigner.BuildDomain(1671);
            string baseName = ImageOptionsAspectDesigner.BuildDomain(2526);
            MethodScope scope = this.HideTreeNode(PaneScopeAspectDesigner.HideSolution(1623594)) as MethodScope;
            if (scope != null)
            {
                baseName = scope.EditVector();
            }
            ActivityAttribute result = activeAddress ? this.ProcessMemory(subsetTag, baseName) : this.ToggleAspect(subsetTag, baseName);
            this.firstContainer = firstContainer;
            return result;
        }

        /// <summary>
        /// Builds a seed from a new GUID's bytes, each weighted by a shift that depends on its
        /// position, and adds Environment.TickCount. The seed drives System.Random, which is not
        /// cryptographic, to pick six values, each an offset from a base and cast to char. These
        /// are formatted with the invariant culture.
        /// </summary>
        internal string OrderProject()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            int seed = PaneScopeAspectDesigner.HideSolution(1623598);
            for (int index = PaneScopeAspectDesigner.HideSolution(1623602); index < bytes.Length; index += PaneScopeAspectDesigner.HideSolution(1623618))
            {
                seed += bytes[index] * (PaneScopeAspectDesigner.HideSolution(1623606) << ((PaneScopeAspectDesigner.HideSolution(1623610) - index) & PaneScopeAspectDesigner.HideSolution(1623614)));
            }
            System.Random random = new System.Random(Environment.TickCount + seed);
            int first = random.Next(PaneScopeAspectDesigner.HideSolution(1623622)) + PaneScopeAspectDesigner.HideSolution(1623626);
            int second = random.Next(PaneScopeAspectDesigner.HideSolution(1623630)) + PaneScopeAspectDesigner.HideSolution(1623634);
            int third = random.Next(PaneScopeAspectDesigner.HideSolution(1623638)) + PaneScopeAspectDesigner.HideSolution(1623642);
            int fourth = random.Next(PaneScopeAspectDesigner.HideSolution(1623646)) + PaneScopeAspectDesigner.HideSolution(1623650);
            int fifth = random.Next(PaneScopeAspectDesigner.HideSolution(1623654)) + PaneScopeAspectDesigner.HideSolution(1623658);
            int sixth = random.Next(PaneScopeAspectDesigner.HideSolution(1623662)) + PaneScopeAspectDesigner.HideSolution(1623666);
            object[] letters = new object[PaneScopeAspectDesigner.HideSolution(1623670)];
            letters[PaneScopeAspectDesigner.HideSolution(1623674)] = (char)first;
            letters[PaneScopeAspectDesigner.HideSolution(1623678)] = (char)second;
            letters[PaneScopeAspectDesigner.HideSolution(1623682)] = (char)third;
            letters[PaneScopeAspectDesigner.HideSolution(1623686)] = (char)fourth;
            letters[PaneScopeAspectDesigner.HideSolution(1623690)] = (char)fifth;
            letters[PaneScopeAspectDesigner.HideSolution(1623694)] = (char)sixth;
            string tag = string.Format(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(93263), letters);
            return tag;
        }

        /// <summary>
        /// Refills queryMap for a range of character codes using a fresh settings object. A code
        /// that maps to a glyph takes its width from ReplaceTemplate. A code that does not uses the
        /// width of a substitute character's glyph, or a constant when that also fails.
        /// </summary>
        internal void CloneMethod()
        {
            MenuItemSettings settings = new MenuItemSettings();
            queryMap = new double[PaneScopeAspectDesigner.HideSolution(1623698)];
            for (int code = PaneScopeAspectDesigner.HideSolution(1623702); code < PaneScopeAspectDesigner.HideSolution(1623730); code += PaneScopeAspectDesigner.HideSolution(1623726))
            {
                int glyph = this.ReplaceServer((char)code, settings);
                if ((glyph == PaneScopeAspectDesigner.HideSolution(1623706) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1623710))
                {
                    queryMap[code] = this.ReplaceTemplate(glyph);
                }
                else
                {
                    glyph = this.ReplaceServer((char)PaneScopeAspectDesigner.HideSolution(1623714), settings);
                    queryMap[code] = ((glyph != PaneScopeAspectDesigner.HideSolution(1623718)) ? this.ReplaceTemplate(glyph) : PaneScopeAspectDesigner.HideSolution(1623722));
                }
            }
        }

        /// <summary>
        /// Takes its metrics from generatorCache when present. Otherwise it uses previousContainer,
        /// where primary and secondary both read RegisterEditor and the extra value keeps its
        /// preset. Each metric is multiplied, divided by RemoveAssembly and truncated to int.
        /// </summary>
        private ActivityAttribute ToggleAspect(string firstContainer, string activeAddress)
        {
            short extraValue = (short)PaneScopeAspectDesigner.HideSolution(1623734);
            short primaryValue, secondaryValue, tertiaryValue;
            if (generatorCache != null)
            {
                primaryValue = generatorCache.DisconnectToolbox;
                secondaryValue = generatorCache.CloseNetwork;
                tertiaryValue = generatorCache.ConnectPath;
                extraValue = generatorCache.ChangeSolution;
            }
            else
            {
                primaryValue = previousContainer.RegisterEditor;
                secondaryValue = previousContainer.RegisterEditor;
                tertiaryValue = previousContainer.FindPane;
            }
            ActivityAttribute descriptor = new ActivityAttribute();
            descriptor[SolutionEventArgs.childContainer] = (WindowLoader)SolutionEventArgs.namesCache;
            descriptor[SolutionEventArgs.previousLog] = (WindowLoader)new ImageList(firstContainer + activeAddress);
            descriptor[SolutionEventArgs.queryID] = (WindowLoader)new ConnectionLayout((double)(int)((double)(primaryValue * PaneScopeAspectDesigner.HideSolution(1623738)) / (double)managerInstance.RemoveAssembly));
            // When the scaled secondary metric equals the reserved constant, the primary metric is
            // scaled and used in its place.
            int scaledValue = (int)((double)(secondaryValue * PaneScopeAspectDesigner.HideSolution(1623742)) / (double)managerInstance.RemoveAssembly);
            if (scaledValue == PaneScopeAspectDesigner.HideSolution(1623746))
            {
                scaledValue = (int)((double)(primaryValue * PaneScopeAspectDesigner.HideSolution(1623750)) / (double)managerInstance.RemoveAssembly);
            }
            descriptor[SolutionEventArgs.nodeList] = (WindowLoader)new ConnectionLayout((double)scaledValue);
            descriptor[SolutionEventArgs.colorDisposed] = (WindowLoader)new ConnectionLayout((double)(int)((double)(tertiaryValue * PaneScopeAspectDesigner.HideSolution(1623754)) / (double)managerInstance.RemoveAssembly));
            descriptor[SolutionEventArgs.parentAddress] = (WindowLoader)new ConnectionLayout((double)(int)((double)(extraValue * PaneScopeAspectDesigner.HideSolution(1623758)) / (double)managerInstance.RemoveAssembly));
            descriptor[SolutionEventArgs.cancelLength] = (WindowLoader)new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1623762));
            if (userDataID != null)
            {
                descriptor[SolutionEventArgs.nodeMap] = (WindowLoader)new ConnectionLayout(userDataID.SelectProject);
            }
            else
                descriptor[SolutionEventArgs.nodeMap] = (WindowLoader)new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1623770));
            // Four bounds read from managerInstance, each scaled by the same factor over
            // RemoveAssembly. These keep their fractional parts, unlike the metrics above.
            double[] bounds = new double[PaneScopeAspectDesigner.HideSolution(1623778)];
            bounds[PaneScopeAspectDesigner.HideSolution(1623782)] = managerInstance.JoinMenuItem * PaneScopeAspectDesigner.ReduceAspect(1623786) / managerInstance.RemoveAssembly;
            bounds[PaneScopeAspectDesigner.HideSolution(1623794)] = managerInstance.CheckEmulator * PaneScopeAspectDesigner.ReduceAspect(1623798) / managerInstance.RemoveAssembly;
            bounds[PaneScopeAspectDesigner.HideSolution(1623806)] = managerInstance.SelectSymbol * PaneScopeAspectDesigner.ReduceAspect(1623810) / managerInstance.RemoveAssembly;
            bounds[PaneScopeAspectDesigner.HideSolution(1623818)] = managerInstance.BatchBuildServer * PaneScopeAspectDesigner.ReduceAspect(1623822) / managerInstance.RemoveAssembly;
            descriptor[SolutionEventArgs.urlID] = (WindowLoader)new QueueOptions(bounds);
            descriptor[SolutionEventArgs.syncObjectDisposed] = (WindowLoader)new ConnectionLayout((double)DetachDisk);
            descriptor[PartitionSet.currentNode] = (WindowLoader)StoreLayout.EnableDisk;
            // The outer dictionary repeats the combined name and embeds the descriptor. Its widths
            // entry wraps queryMap as CloneMethod left it.
            ActivityAttribute font = new ActivityAttribute();
            font[SolutionEventArgs.childContainer] = (WindowLoader)SolutionEventArgs.sessionCache;
            font[SolutionEventArgs.pathID] = (WindowLoader)SolutionEventArgs.firstTimer;
            font[SolutionEventArgs.nameList] = (WindowLoader)new ImageList(firstContainer + activeAddress);
            font[SolutionEventArgs.childSyncObject] = (WindowLoader)SolutionEventArgs.userDataInstance;
            font[SolutionEventArgs.lineToken] = (WindowLoader)new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1623830));
            font[SolutionEventArgs.nextKeywords] = (WindowLoader)new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1623838));
            QueueOptions widths = new QueueOptions(queryMap);
            font[SolutionEventArgs.childPath] = (WindowLoader)(widths);
            font[SolutionEventArgs.namesCache] = (WindowLoader)(descriptor);
            font[PartitionSet.currentNode] = (WindowLoader)new PluginInvoker(this);
            return font;
        }

        /// <summary>
        /// Builds the same descriptor as ToggleAspect. It then nests it inside a descendant
        /// dictionary with a filter dictionary and an empty widths list, and places the descendant
        /// as the single element of an array in the outer dictionary.
        /// </summary>
        private ActivityAttribute ProcessMemory(string firstContainer, string activeAddress)
        {
            short extraValue = (short)PaneScopeAspectDesigner.HideSolution(1623846);
            short primaryValue, secondaryValue, tertiaryValue;
            if (generatorCache != null)
            {
                primaryValue = generatorCache.DisconnectToolbox;
                secondaryValue = generatorCache.CloseNetwork;
                tertiaryValue = generatorCache.ConnectPath;
                extraValue = generatorCache.ChangeSolution;
            }
            else
            {
                primaryValue = previousContainer.RegisterEditor;
                secondaryValue = previousContainer.RegisterEditor;
                tertiaryValue = previousContainer.FindPane;
            }
            ActivityAttribute descriptor = new ActivityAttribute();
            descriptor[SolutionEventArgs.childContainer] = (WindowLoader)SolutionEventArgs.namesCache;
            descriptor[SolutionEventArgs.previousLog] = (WindowLoader)new ImageList(firstContainer + activeAddress);
            descriptor[SolutionEventArgs.queryID] = (WindowLoader)new ConnectionLayout((double)(int)((double)(primaryValue * PaneScopeAspectDesigner.HideSolution(1623850)) / (double)managerInstance.RemoveAssembly));
            int scaledValue = (int)((double)(secondaryValue * PaneScopeAspectDesigner.HideSolution(1623854)) / (double)managerInstance.RemoveAssembly);
            if (scaledValue == PaneScopeAspectDesigner.HideSolution(1623858))
            {
                scaledValue = (int)((double)(primaryValue * PaneScopeAspectDesigner.HideSolution(1623862)) / (double)managerInstance.RemoveAssembly);
            }
            descriptor[SolutionEventArgs.nodeList] = (WindowLoader)new ConnectionLayout((double)scaledValue);
            descriptor[SolutionEventArgs.colorDisposed] = (WindowLoader)new ConnectionLayout((double)(int)((double)(tertiaryValue * PaneScopeAspectDesigner.HideSolution(1623866)) / (double)managerInstance.RemoveAssembly));
            descriptor[SolutionEventArgs.parentAddress] = (WindowLoader)new ConnectionLayout((double)(int)((double)(extraValue * PaneScopeAspectDesigner.HideSolution(1623870)) / (double)managerInstance.RemoveAssembly));
            descriptor[SolutionEventArgs.cancelLength] = (WindowLoader)new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1623874));
            if (userDataID != null)
            {
                descriptor[SolutionEventArgs.nodeMap] = (WindowLoader)new ConnectionLayout(userDataID.SelectProject);
            }
            else
                descriptor[SolutionEventArgs.nodeMap] = (WindowLoader)new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1623882));
            double[] bounds = new double[PaneScopeAspectDesigner.HideSolution(1623890)];
            bounds[PaneScopeAspectDesigner.HideSolution(1623894)] = managerInstance.JoinMenuItem * PaneScopeAspectDesigner.ReduceAspect(1623898) / managerInstance.RemoveAssembly;
            bounds[PaneScopeAspectDesigner.HideSolution(1623906)] = managerInstance.CheckEmulator * PaneScopeAspectDesigner.ReduceAspect(1623910) / managerInstance.RemoveAssembly;
            bounds[PaneScopeAspectDesigner.HideSolution(1623918)] = managerInstance.SelectSymbol * PaneScopeAspectDesigner.ReduceAspect(1623922) / managerInstance.RemoveAssembly;
            bounds[PaneScopeAspectDesigner.HideSolution(1623930)] = managerInstance.BatchBuildServer * PaneScopeAspectDesigner.ReduceAspect(1623934) / managerInstance.RemoveAssembly;
            descriptor[SolutionEventArgs.urlID] = (WindowLoader)new QueueOptions(bounds);
            descriptor[SolutionEventArgs.syncObjectDisposed] = (WindowLoader)new ConnectionLayout((double)DetachDisk);
            descriptor[PartitionSet.currentNode] = (WindowLoader)StoreLayout.EnableDisk;
            QueueType filters = new QueueType();
            filters[SolutionEventArgs.windowInstance] = (WindowLoader)new ControlConverter(ImageOptionsAspectDesigner.BuildDomain(91416));
            filters[SolutionEventArgs.pathAvailable] = (WindowLoader)new ControlConverter(ImageOptionsAspectDesigner.BuildDomain(179062));
            filters[SolutionEventArgs.filterInitialized] = (WindowLoader)new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1623942));
            ActivityAttribute descendant = new ActivityAttribute();
            descendant[SolutionEventArgs.childContainer] = (WindowLoader)SolutionEventArgs.sessionCache;
            descendant[SolutionEventArgs.pathID] = (WindowLoader)SolutionEventArgs.nextUserData;
            descendant[SolutionEventArgs.nameList] = (WindowLoader)new ImageList(firstContainer + activeAddress);
            descendant[SolutionEventArgs.wrapperEnabled] = (WindowLoader)SolutionEventArgs.timerCollection;
            descendant[SolutionEventArgs.rootNode] = (WindowLoader)filters;
            descendant[SolutionEventArgs.namesCache] = (WindowLoader)(descriptor);
            descendant[SolutionEventArgs.queryToken] = (WindowLoader)new QueueOptions();
            descendant[PartitionSet.currentNode] = (WindowLoader)new PluginInvoker(this);
            ActivityAttribute font = new ActivityAttribute();
            font[SolutionEventArgs.childContainer] = (WindowLoader)SolutionEventArgs.sessionCache;
            font[SolutionEventArgs.pathID] = (WindowLoader)SolutionEventArgs.logID;
            font[SolutionEventArgs.nameList] = (WindowLoader)new ImageList(firstContainer + activeAddress);
            font[SolutionEventArgs.childSyncObject] = (WindowLoader)SolutionEventArgs.activeWrapper;
            // The outer dictionary refers to the descendant only through this one-element list.
            QueueOptions descendants = new QueueOptions();
            descendants.DisposeOutline(descendant);
            font[SolutionEventArgs.cancelCollection] = (WindowLoader)(descendants);
            font[PartitionSet.currentNode] = (WindowLoader)new PluginInvoker(this);
            return font;
        }

        /// <summary>
        /// Combines bits into one flag word. One bit depends on userDataID, either absent or a
        /// positive DisposeTemplate check. One of two bits is set by whether the timer table
        /// returns an entry for a fixed key pair. Two more are copied from bits of
        /// managerInstance.SearchBitmap.
        /// </summary>
        internal int DetachDisk
        {
            get
            {
                int flags = PaneScopeAspectDesigner.HideSolution(1623950);
                if ((userDataID == null ? PaneScopeAspectDesigner.HideSolution(1623958) : (userDataID.DisposeTemplate > (uint)PaneScopeAspectDesigner.HideSolution(1623954) ? 1 : 0)) != 0)
                {
                    flags |= PaneScopeAspectDesigner.HideSolution(1623962);
                }
                bool hasEntry = (timer == null ? PaneScopeAspectDesigner.HideSolution(1623974) : (timer.SortClient((ushort)PaneScopeAspectDesigner.HideSolution(1623966), (ushort)PaneScopeAspectDesigner.HideSolution(1623970)) != null ? 1 : 0)) != 0;
                flags |= hasEntry ? PaneScopeAspectDesigner.HideSolution(1623982) : PaneScopeAspectDesigner.HideSolution(1623978);
                if ((uint)(managerInstance.SearchBitmap & PaneScopeAspectDesigner.HideSolution(1623986)) > (uint)PaneScopeAspectDesigner.HideSolution(1623990))
                {
                    flags |= PaneScopeAspectDesigner.HideSolution(1623994);
                }
                if ((uint)(managerInstance.SearchBitmap & PaneScopeAspectDesigner.HideSolution(1623998)) > (uint)PaneScopeAspectDesigner.HideSolution(1624002))
                {
                    flags |= PaneScopeAspectDesigner.HideSolution(1624006);
                }
                return flags;
            }
        }
    }
}
