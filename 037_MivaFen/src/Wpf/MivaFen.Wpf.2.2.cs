/*
 * Keeps per-table lookup lists, split into ordered stages, plus a tag-sorted feature list. It
 * applies those lookups to a glyph buffer, scanning forward or backward. Each table index is 0 or
 * 1 and picks one of the two parallel lists. ClosePage walks one table stage by stage, loads each
 * entry's settings into a RegistryQueue and runs the lookup through ReduceControl. DeviceInvoker
 * registers feature tags and fills a DirectoryType plan from tag lookups. PartitionContext adds a
 * template glyph at the start of chosen syllables, and ControlTree computes one value per table
 * from a coordinate array.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Data for both tables is kept in two-element arrays indexed by table. ClosePage,
    /// SelectOutline and RebuildActivity only read these lists; this class never fills them.
    /// </summary>
    internal class QueueService
    {
        internal const int generator = 8;

        internal const int currentManager = 255;
        /// <summary>
        /// Two values, one per table, with the same 0/1 indexing as the other arrays.
        /// </summary>
        internal uint[] parentAddress;

        internal bool[] syncObjectLength;
        /// <summary>
        /// Searched with List.BinarySearch using VectorHelper's tag comparer, so the list must stay
        /// sorted by tag. If it is not sorted, lookups can miss entries that are present.
        /// </summary>
        internal List<VectorHelper> childName;
        /// <summary>
        /// One flat entry list per table. Stage boundaries in rootGenerator cut it into consecutive
        /// ranges.
        /// </summary>
        internal List<NetworkLayout>[] keywordsHandle;

        /// <summary>
        /// Stage list per table. Each MemoryResolver.generator is the exclusive end index of its
        /// stage in keywordsHandle[table], so the values must not decrease.
        /// </summary>
        private List<MemoryResolver>[] rootGenerator;
        /// <summary>
        /// Reusable search key, built with the parameterless constructor. It also serves as the
        /// comparer. Each lookup method overwrites its tag before searching.
        /// </summary>
        private VectorHelper nodeInstance;

        private int syncObjectList;
        internal QueueService()
        {
            parentAddress = new uint[2];
            syncObjectLength = new bool[2];
            keywordsHandle = new List<NetworkLayout>[] { new List<NetworkLayout>(), new List<NetworkLayout>() };
            rootGenerator = new List<MemoryResolver>[] { new List<MemoryResolver>(), new List<MemoryResolver>() };
            childName = new List<VectorHelper>();
            nodeInstance = new VectorHelper();
        }

        internal List<MemoryResolver>[] HideCommand
        {
            get
            {
                return rootGenerator;
            }
        }

        internal int SplitAddin
        {
            get
            {
                return syncObjectList;
            }

            set
            {
                syncObjectList = value;
            }
        }

        /// <summary>
        /// Looks up the record for the tag. It returns its childName value and passes its
        /// syncObjectLength out through shift. When the tag has no record, both results are 0, so
        /// callers cannot tell a missing tag from a stored zero.
        /// </summary>
        internal int ShowIcon(FormToken tag, out int shift)
        {
            nodeInstance.generator = tag;

            // A negative index means the tag is absent; the complement of the insertion point is
            // not used.
            int index = childName.BinarySearch(nodeInstance, nodeInstance);

            VectorHelper entry = index >= 0 ? childName[index] : null;

            shift = entry != null ? entry.syncObjectLength : 0;

            if (entry == null)
            {
                return 0;
            }

            return entry.childName;
        }

        /// <summary>
        /// Returns the record's rootGenerator flag, or false when the tag has no record.
        /// </summary>
        internal bool ConnectVector(FormToken tag)
        {
            nodeInstance.generator = tag;

            int index = childName.BinarySearch(nodeInstance, nodeInstance);

            VectorHelper entry = index >= 0 ? childName[index] : null;

            if (entry == null)
            {
                return false;
            }

            return entry.rootGenerator;
        }

        /// <summary>
        /// Returns the record's keywordsHandle value, or 0 when the tag has no record.
        /// </summary>
        internal int ResolveProject(FormToken tag)
        {
            nodeInstance.generator = tag;

            int index = childName.BinarySearch(nodeInstance, nodeInstance);

            VectorHelper entry = index >= 0 ? childName[index] : null;

            if (entry == null)
            {
                return 0;
            }

            return entry.keywordsHandle;
        }

        /// <summary>
        /// Returns the record's per-table currentManager value. A missing tag gives ushort.MaxValue
        /// (65535) widened to uint, and callers test for that value to detect absence. The table
        /// must be 0 or 1.
        /// </summary>
        internal uint CleanServer(uint table, FormToken tag)
        {
            nodeInstance.generator = tag;

            int index = childName.BinarySearch(nodeInstance, nodeInstance);

            VectorHelper entry = index >= 0 ? childName[index] : null;

            if (entry == null)
            {
                return ushort.MaxValue;
            }

            return entry.currentManager[table];
        }

        /// <summary>
        /// Same lookup as CleanServer, but it reads parentAddress and uses uint.MaxValue as the
        /// absent value.
        /// </summary>
        internal uint HideSolution(uint table, FormToken tag)
        {
            nodeInstance.generator = tag;

            int index = childName.BinarySearch(nodeInstance, nodeInstance);

            VectorHelper entry = index >= 0 ? childName[index] : null;

            if (entry == null)
            {
                return uint.MaxValue;
            }

            return entry.parentAddress[table];
        }

        /// <summary>
        /// Returns the entries of one stage as a new list copied by GetRange. For example, with
        /// stage ends [3, 7] and 10 entries, stage 0 gives [0,3), stage 1 gives [3,7) and stage 2
        /// gives [7,10). Stage 3 is past Count and gives an empty list.
        /// </summary>
        internal List<NetworkLayout> OpenStream(uint table, uint stage)
        {
            if (stage > rootGenerator[table].Count)
            {
                return new List<NetworkLayout>();
            }

            int start;

            if (stage == 0)
            {
                start = 0;
            }
            else
            {
                MemoryResolver previous = rootGenerator[table][(int)stage - 1];

                start = (int)previous.generator;
            }

            uint first = (uint)start;

            int end;

            // A stage equal to the stage count selects the tail after the last boundary.
            if (stage >= rootGenerator[table].Count)
            {
                end = keywordsHandle[table].Count;
            }
            else
            {
                MemoryResolver current = rootGenerator[table][(int)stage];

                end = (int)current.generator;
            }

            uint last = (uint)end;

            return keywordsHandle[table].GetRange((int)first, (int)(last - first));
        }

        /// <summary>
        /// Adds the lookup index of every entry in the table to the set. Duplicate indices
        /// collapse, and the set is not cleared first.
        /// </summary>
        internal void ConnectFile(uint table, HashSet<uint> indices)
        {
            for (int i = 0; i < keywordsHandle[table].Count; i++)
            {
                indices.Add(keywordsHandle[table][i].generator);
            }
        }

        /// <summary>
        /// Forward pass over the buffer. An item is tried only when the lookup covers its glyph,
        /// its mask shares a bit with the context mask, and the context accepts it. When the lookup
        /// applies, this loop does not advance the cursor itself. The loop then ends only if
        /// ConnectPath moved DetachDrive or changed EditSolution.
        /// </summary>
        internal static bool HideWindow(RegistryQueue context, ProcessManager lookup)
        {
            bool applied = false;

            EditorTree buffer = context.ReduceControl;

            while (buffer.DetachDrive < buffer.EditSolution)
            {
                bool matched = false;

                BookmarkLayout info = buffer.BuildDialog();

                if (lookup.SortImage(info.CleanServer))
                {
                    if ((info.OpenStream & context.EditSolution) != 0)
                    {
                        if (context.PublishDomain(info, context.CleanPath))
                        {
                            matched = lookup.ConnectPath(context);
                        }
                    }
                }

                if (matched)
                {
                    applied = true;
                }
                else
                {
                    // Items that did not match are moved past here.
                    buffer.CloseSelection();
                }
            }

            return applied;
        }

        /// <summary>
        /// Backward pass from the cursor down to index 0. The do-while runs its body once before
        /// testing, so the caller must start DetachDrive at a valid index. ReduceControl does this
        /// only for a non-empty buffer. Results are OR-ed, so one success makes the whole pass
        /// return true.
        /// </summary>
        internal static bool NavigateBuilder(RegistryQueue context, ProcessManager lookup)
        {
            bool applied = false;

            EditorTree buffer = context.ReduceControl;

            do
            {
                BookmarkLayout info = buffer.BuildDialog();

                // Coverage is tested through lookup.OpenAssistant.JoinAspect here, not through
                // lookup.SortImage as in the forward pass.
                if (lookup.OpenAssistant.JoinAspect(info.CleanServer))
                {
                    if ((info.OpenStream & context.EditSolution) != 0)
                    {
                        if (context.PublishDomain(info, context.CleanPath))
                        {
                            applied |= lookup.ConnectPath(context);
                        }
                    }
                }

                buffer.DetachDrive--;
            }
            while (buffer.DetachDrive >= 0);

            return applied;
        }

        /// <summary>
        /// Applies one lookup to the whole buffer. It returns false at once when the buffer is
        /// empty or the context mask is zero, so neither pass sees those cases.
        /// lookup.OpenAssistant.EditDevice chooses the direction. False selects the forward pass
        /// from index 0, and true selects the backward pass from the last index.
        /// </summary>
        internal static bool ReduceControl(RegistryQueue context, BuilderContext proxy, ProcessManager lookup)
        {
            EditorTree buffer = context.ReduceControl;

            if (buffer.EditSolution == 0)
            {
                return false;
            }

            if (context.EditSolution == 0)
            {
                return false;
            }

            bool applied = false;

            // The context must be given the lookup's SortPath value before either pass runs.
            context.CloneXmlFile(lookup.OpenAssistant.SortPath());

            if (!lookup.OpenAssistant.EditDevice())
            {
                // Unless proxy.OpenAssistant is set, the forward pass is wrapped in CopyAssembly
                // before it and FormatFunction after it. The backward pass is never wrapped.
                if (!proxy.OpenAssistant)
                {
                    buffer.CopyAssembly();
                }

                buffer.DetachDrive = 0;

                applied = HideWindow(context, lookup);

                if (!proxy.OpenAssistant)
                {
                    buffer.FormatFunction();
                }
            }
            else
            {
                buffer.DetachDrive = buffer.EditSolution - 1;

                applied = NavigateBuilder(context, lookup);
            }

            return applied;
        }

        /// <summary>
        /// Runs every stage of the table chosen by proxy.RegisterSymbol in order. The entry index i
        /// is declared outside the stage loop, so each stage continues where the previous one
        /// stopped. For every entry, the context gets that entry's lookup index and flags, and then
        /// the lookup is applied. After a stage's entries, the stage callback runs if present.
        /// </summary>
        internal void ClosePage(BuilderContext proxy, DirectoryType plan, MivaFen.Graphics.Fonts.Otf.OtfFont font, EditorTree buffer)
        {
            int table = proxy.RegisterSymbol;

            int i = 0;

            RegistryQueue context = new RegistryQueue(table, font, buffer, proxy);

            // The context is set up once per call and reused for every entry. Each entry
            // overwrites only the values set in the inner loop.
            context.SelectServer(new RegistryQueue.ToolboxHelper(proxy));

            for (int stageIndex = 0; stageIndex < rootGenerator[table].Count; stageIndex++)
            {
                MemoryResolver stage = rootGenerator[table][stageIndex];

                // Runs up to this stage's exclusive end. Entries past the last stage's end are not
                // visited by this loop.
                for (; i < stage.generator; i++)
                {
                    NetworkLayout entry = keywordsHandle[table][i];

                    int lookupIndex = entry.generator;

                    ProcessManager lookup = proxy.FindVector(lookupIndex);

                    context.SaveBuilder(lookupIndex);
                    context.JoinDisk(entry.keywordsHandle, false);
                    context.SearchToolbox(entry.parentAddress, false);
                    context.ToggleAssistant(entry.currentManager, false);
                    context.DisableGroup = entry.syncObjectLength;
                    context.AttachBuilder(entry.childName, false);

                    // The result of each lookup is ignored, so a lookup that changes nothing does
                    // not stop later entries.
                    ReduceControl(context, proxy, lookup);
                }

                if (stage.currentManager != null)
                {
                    stage.currentManager.ConnectPath(plan, font, buffer);
                }
            }
        }

        /// <summary>
        /// Runs ClosePage with a PackageLayout built from font.ClearPane. The proxy decides the
        /// table index and how lookups are resolved.
        /// </summary>
        internal void SelectOutline(DirectoryType plan, MivaFen.Graphics.Fonts.Otf.OtfFont font, EditorTree buffer)
        {
            PackageLayout proxy = new PackageLayout(font.ClearPane);

            ClosePage(proxy, plan, font, buffer);
        }

        /// <summary>
        /// Same as SelectOutline, but with a ClientSet built from font.EditSolution.
        /// </summary>
        internal void RebuildActivity(DirectoryType plan, MivaFen.Graphics.Fonts.Otf.OtfFont font, EditorTree buffer)
        {
            ClientSet proxy = new ClientSet(font.EditSolution);

            ClosePage(proxy, plan, font, buffer);
        }

        /// <summary>
        /// Per-tag record for the sorted childName list, and its own comparer. Two records compare
        /// equal when their tags are equal, whatever their other fields hold.
        /// </summary>
        internal class VectorHelper : IComparer<VectorHelper>
        {
            internal FormToken generator;
            internal uint[] currentManager;
            internal uint[] parentAddress;
            internal int syncObjectLength;
            internal int childName;
            internal int keywordsHandle;
            internal bool rootGenerator;
            internal bool nodeInstance;
            internal bool syncObjectList;
            internal bool wrapperCount;
            internal bool reasonAvailable;
            /// <summary>
            /// Allocates both per-table arrays, so CleanServer and HideSolution can index them with
            /// 0 or 1.
            /// </summary>
            internal VectorHelper()
            {
                currentManager = new uint[2];
                parentAddress = new uint[2];
            }
            /// <summary>
            /// Sets only the tag and leaves both arrays null.
            /// </summary>
            internal VectorHelper(FormToken tag)
            {
                generator = tag;
            }
            public int Compare(VectorHelper x, VectorHelper y)
            {
                if (x.generator < y.generator)
                {
                    return -1;
                }

                if (x.generator > y.generator)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Stage entry. generator is the lookup index that ClosePage resolves through
        /// proxy.FindVector. Compare orders entries by that index alone.
        /// </summary>
        internal class NetworkLayout : IComparer<NetworkLayout>
        {
            internal ushort generator;
            internal bool currentManager;
            internal bool parentAddress;
            internal bool syncObjectLength;
            internal bool childName;
            internal int keywordsHandle;
            internal FormToken rootGenerator;

            public int Compare(NetworkLayout x, NetworkLayout y)
            {
                if (x.generator < y.generator)
                {
                    return -1;
                }

                if (x.generator > y.generator)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// Stage boundary. generator is the exclusive end index into the entry list.
        /// currentManager, when not null, runs after the stage's entries.
        /// </summary>
        internal class MemoryResolver
        {
            internal uint generator;
            internal MenuItemFactory currentManager;
        }
    }

    /// <summary>
    /// Holds one value per table, computed from a set of coordinates. Two instances are equal when
    /// both values match.
    /// </summary>
    internal class ControlTree
    {
        internal uint[] generator = new uint[2];
        internal void ShowStub(MivaFen.Graphics.Fonts.Otf.OtfFont font, int[] coordinates, uint coordinateCount)
        {
            // coordinateCount is passed by ref, so the table-1 call sees whatever the table-0 call
            // left in it.
            for (uint table = 0; table < 2; table++)
            {
                PathSerializer.SplitAddin(font, NetworkDictionary.childName[(int)table], coordinates, ref coordinateCount, out generator[table]);
            }
        }

        internal bool ConnectPath(ControlTree other)
        {
            return generator[0] == other.generator[0] && generator[1] == other.generator[1];
        }
    }

    /// <summary>
    /// Connects a font and its properties to a QueueQueue registry and to a PackageEditor obtained
    /// from CopyAssembly(this). ConnectVector registers tags in the registry. ShowIcon copies the
    /// looked-up values and derived flags into a plan.
    /// </summary>
    internal class DeviceInvoker
    {
        private MivaFen.Graphics.Fonts.Otf.OtfFont generator;
        private DialogService currentManager;
        private QueueQueue parentAddress;
        private bool syncObjectLength;
        private bool childName;
        private bool keywordsHandle;
        private PackageEditor rootGenerator;
        internal DeviceInvoker(MivaFen.Graphics.Fonts.Otf.OtfFont font, DialogService properties)
        {
            generator = font;
            currentManager = properties;
            parentAddress = new QueueQueue(font, properties);
            rootGenerator = PackageEditor.CopyAssembly(this);
            // These two values are read once here and cached for ShowIcon.
            childName = rootGenerator.PrintAddin != 0;
            keywordsHandle = rootGenerator.QuoteGroup;
            // Copied into plan.ShowForm; no shown code sets it to anything but false.
            syncObjectLength = false;
        }

        /// <summary>
        /// Each row is registered with value 1 in ConnectVector, for every scope.
        /// </summary>
        private static MenuTable[] nodeInstance = new MenuTable[]
        {
            new MenuTable(NetworkDictionary.OpenAssistant(97, 98, 118, 109), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(98, 108, 119, 109), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(99, 99, 109, 112), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(108, 111, 99, 108), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(109, 97, 114, 107), PluginInvoker.rootGenerator),
            new MenuTable(NetworkDictionary.OpenAssistant(109, 107, 109, 107), PluginInvoker.rootGenerator),
            new MenuTable(NetworkDictionary.OpenAssistant(114, 108, 105, 103), PluginInvoker.currentManager),
        };
        /// <summary>
        /// Registered only for the two CommandScope values that ShowIcon also treats as selecting
        /// kernTag's first tag.
        /// </summary>
        private static MenuTable[] syncObjectList = new MenuTable[]
        {
            new MenuTable(NetworkDictionary.OpenAssistant(99, 97, 108, 116), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(99, 108, 105, 103), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(99, 117, 114, 115), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(100, 105, 115, 116), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(107, 101, 114, 110), PluginInvoker.nodeInstance),
            new MenuTable(NetworkDictionary.OpenAssistant(108, 105, 103, 97), PluginInvoker.currentManager),
            new MenuTable(NetworkDictionary.OpenAssistant(114, 99, 108, 116), PluginInvoker.currentManager),
        };

        internal DialogService HideCommand
        {
            get
            {
                return currentManager;
            }
        }

        internal QueueQueue SplitAddin
        {
            get
            {
                return parentAddress;
            }
        }

        /// <summary>
        /// Fills the plan in a fixed order. Later flags read ReduceComponent, CheckMenu and
        /// ViewBookmark, so these must be set first.
        /// </summary>
        internal void ShowIcon(DirectoryType plan, ControlTree variations)
        {
            plan.ClearPane = currentManager;
            plan.EditSolution = rootGenerator;

            // Tags are looked up only after the registry has been applied to plan.SelectVector.
            parentAddress.NavigateBuilder(plan.SelectVector, variations);

            plan.ListBitmap = plan.SelectVector.ResolveProject(NetworkDictionary.RegisterSymbol(102, 114, 97, 99));
            plan.UnregisterStore = plan.SelectVector.ResolveProject(NetworkDictionary.RegisterSymbol(110, 117, 109, 114));
            plan.DetachDrive = plan.SelectVector.ResolveProject(NetworkDictionary.RegisterSymbol(100, 110, 111, 109));
            // && binds tighter than ||, so the flag is true when ListBitmap is nonzero. It is also
            // true when UnregisterStore and DetachDrive are both nonzero. For example, 0, 5 and 0
            // give false, and 0, 5 and 3 give true.
            plan.ToggleAssistant = plan.ListBitmap != 0 || plan.UnregisterStore != 0 && plan.DetachDrive != 0;
            plan.ReduceDirectory = plan.SelectVector.ResolveProject(NetworkDictionary.RegisterSymbol(114, 116, 108, 109));
            plan.AttachBuilder = plan.SelectVector.ResolveProject(NetworkDictionary.RegisterSymbol(118, 101, 114, 116)) != 0;

            // The tag depends on whether currentManager.currentManager is one of the two
            // CommandScope values that ConnectVector treats the same way.
            FormToken kernTag = currentManager.currentManager == CommandScope.currentManager || currentManager.currentManager == CommandScope.parentAddress ? NetworkDictionary.RegisterSymbol(107, 101, 114, 110) : NetworkDictionary.RegisterSymbol(118, 107, 114, 110);

            int shift = 0;

            // shift is discarded after both calls; only the returned value and whether it is
            // nonzero are kept.
            plan.DisableGroup = plan.SelectVector.ShowIcon(kernTag, out shift);
            plan.JoinDisk = plan.DisableGroup != 0;
            plan.SaveConfig = plan.SelectVector.ShowIcon(NetworkDictionary.RegisterSymbol(116, 114, 97, 107), out shift);
            plan.SearchToolbox = plan.SaveConfig != 0;

            // ushort.MaxValue is treated as meaning the tag has no entry for table 1.
            bool hasKern = plan.SelectVector.CleanServer(1, kernTag) != ushort.MaxValue;
            // A zero SaveView skips the comparison and counts as no difference.
            bool differs = plan.EditSolution.SaveView != 0 ? plan.EditSolution.SaveView != plan.SelectVector.parentAddress[1] : false;
            // This flag is only ever set to true here. Otherwise it keeps the value it already
            // had.
            if (generator.SelectVector == null || !generator.SelectVector.ExitStore)
            {
                plan.CloneXmlFile = true;
            }

            plan.ShowForm = syncObjectLength;
            bool enabled = !differs && generator.EditSolution != null;
            plan.ReduceComponent = enabled;
            // When the kern tag is present and ReduceComponent is true, ViewBookmark is not
            // assigned and keeps its earlier value.
            if (!hasKern || !plan.ReduceComponent)
            {
                plan.ViewBookmark = generator.CleanPath != null;
            }
            plan.FreeToolbox = !plan.ReduceComponent && !plan.CheckMenu && !plan.ViewBookmark;
            // generator.CleanPath is dereferenced only when ViewBookmark is true. A ViewBookmark
            // set in this call is true only when CleanPath is not null.
            plan.SaveBuilder = childName && !plan.CheckMenu && (!plan.ViewBookmark || !generator.CleanPath.ChangeXmlFile);
            plan.SelectServer = plan.SelectVector.ResolveProject(NetworkDictionary.RegisterSymbol(109, 97, 114, 107)) != 0;
            plan.PublishDomain = !plan.ReduceComponent && !plan.CheckMenu && (!plan.ViewBookmark || !generator.CleanPath.ExtractProcess);
            plan.ExitDevice = plan.PublishDomain && keywordsHandle;
            plan.RebuildForm = false;
        }

        /// <summary>
        /// Registers the feature tags in a fixed order. SplitAddin is true for the registrations
        /// before the ProcessMenuItem check. When ProcessMenuItem is set, it turns false before
        /// QuoteSymbol and the registrations after it. The third argument is 1 except for one
        /// registration, which uses 255.
        /// </summary>
        internal void ConnectVector()
        {
            parentAddress.SplitAddin = true;

            parentAddress.HideSolution(NetworkDictionary.OpenAssistant(114, 118, 114, 110), PluginInvoker.generator, 1);
            // This call sits between the first registration and all the rest, so moving
            // registrations across it changes which side they land on.
            parentAddress.ConnectFile(null);

            switch (currentManager.currentManager)
            {
                case CommandScope.currentManager:
                    parentAddress.HideSolution(NetworkDictionary.OpenAssistant(108, 116, 114, 97), PluginInvoker.generator, 1);
                    parentAddress.HideSolution(NetworkDictionary.OpenAssistant(108, 116, 114, 109), PluginInvoker.generator, 1);
                    break;
                case CommandScope.parentAddress:
                    parentAddress.HideSolution(NetworkDictionary.OpenAssistant(114, 116, 108, 97), PluginInvoker.generator, 1);
                    parentAddress.CleanServer(NetworkDictionary.OpenAssistant(114, 116, 108, 109), PluginInvoker.generator, 1);
                    break;
                // The other three scopes add no tags at this point.
                case CommandScope.generator:
                    break;
                case CommandScope.syncObjectLength:
                    break;
                case CommandScope.childName:
                    break;
            }
            parentAddress.CleanServer(NetworkDictionary.OpenAssistant(102, 114, 97, 99), PluginInvoker.generator, 1);
            parentAddress.CleanServer(NetworkDictionary.OpenAssistant(110, 117, 109, 114), PluginInvoker.generator, 1);
            parentAddress.CleanServer(NetworkDictionary.OpenAssistant(100, 110, 111, 109), PluginInvoker.generator, 1);
            parentAddress.HideSolution(NetworkDictionary.OpenAssistant(114, 97, 110, 100), PluginInvoker.wrapperCount, 255);
            parentAddress.HideSolution(NetworkDictionary.OpenAssistant(116, 114, 97, 107), PluginInvoker.parentAddress, 1);
            parentAddress.HideSolution(NetworkDictionary.OpenAssistant(72, 97, 114, 102), PluginInvoker.generator, 1);
            parentAddress.HideSolution(NetworkDictionary.OpenAssistant(72, 65, 82, 70), PluginInvoker.generator, 1);
            if (rootGenerator.ProcessMenuItem)
            {
                parentAddress.SplitAddin = false;
                rootGenerator.QuoteSymbol(this);
            }
            parentAddress.HideSolution(NetworkDictionary.OpenAssistant(66, 117, 122, 122), PluginInvoker.generator, 1);
            parentAddress.HideSolution(NetworkDictionary.OpenAssistant(66, 85, 90, 90), PluginInvoker.generator, 1);

            for (int i = 0; i < nodeInstance.Length; i++)
            {
                parentAddress.CleanServer(nodeInstance[i].ConnectPath, nodeInstance[i].SortImage, 1);
            }

            // The same two scopes get the whole second table. Every other scope gets a single tag
            // with PluginInvoker.syncObjectList instead.
            if (currentManager.currentManager == CommandScope.currentManager || currentManager.currentManager == CommandScope.parentAddress)
            {
                for (int i = 0; i < syncObjectList.Length; i++)
                {
                    parentAddress.CleanServer(syncObjectList[i].ConnectPath, syncObjectList[i].SortImage, 1);
                }
            }
            else
            {
                parentAddress.HideSolution(NetworkDictionary.OpenAssistant(118, 101, 114, 116), PluginInvoker.syncObjectList, 1);
            }
            // The PackageEditor gets a last chance to act after every registration above.
            if (rootGenerator.DeployDrive)
            {
                rootGenerator.FreeStub(this);
            }
        }
    }

    internal class PartitionContext
    {
        /// <summary>
        /// Inserts copies of a template item, built around the font's glyph for code point 9676, at
        /// the first item of each syllable whose low four bits equal category. It returns false
        /// without touching the buffer when bit 16 of urlList is set, bit 64 of parentWrapper is
        /// clear, or the font has no glyph. Otherwise it returns true, even when nothing was
        /// inserted.
        /// </summary>
        internal static bool PrintForm(MivaFen.Graphics.Fonts.Otf.OtfFont font, EditorTree buffer, int category, int dottedCircleCategory, int repeatCategory, int dottedCircleSubCategory)
        {
            if ((buffer.urlList & 16) != 0)
            {
                return false;
            }

            if ((buffer.parentWrapper & 64) == 0)
            {
                return false;
            }

            int glyph = font.QuoteSymbol(9676, null);

            if (glyph == -1)
            {
                return false;
            }

            BookmarkLayout dottedCircle = new BookmarkLayout();
            dottedCircle.CleanServer = 9676;
            // The template gets dottedCircleCategory, and the subcategory only when it is not -1.
            dottedCircle.CleanPath = (byte)dottedCircleCategory;

            if (dottedCircleSubCategory != -1)
            {
                dottedCircle.ListBitmap = (byte)dottedCircleSubCategory;
            }

            // The glyph id replaces the code point assigned just above.
            dottedCircle.CleanServer = glyph;
            // Wrapped in CopyAssembly before the loop and FormatFunction after it, like the
            // forward pass in QueueService.ReduceControl.
            buffer.CopyAssembly();
            buffer.DetachDrive = 0;

            // Starting at 0 means items with syllable value 0 never trigger an insertion.
            int lastSyllable = 0;

            while (buffer.DetachDrive < buffer.EditSolution)
            {
                int syllable = buffer.BuildDialog().ReduceControl;

                // For example, with category 4 a syllable value of 0x24 matches, because 0x24 & 15
                // is 4. The next item of that syllable then fails the first test because
                // lastSyllable already equals it.
                if (lastSyllable != syllable && (syllable & 15) == category)
                {
                    lastSyllable = syllable;

                    // The copy takes its three values from the item at the cursor, so it joins
                    // that syllable.
                    BookmarkLayout info = new BookmarkLayout(dottedCircle);
                    info.ConnectFile = buffer.BuildDialog().ConnectFile;
                    info.OpenStream = buffer.BuildDialog().OpenStream;
                    info.ReduceControl = buffer.BuildDialog().ReduceControl;

                    if (repeatCategory != -1)
                    {
                        // With repeatCategory set, later items of the same syllable whose
                        // CleanPath equals it are moved past before UncheckControl. A run of such
                        // items is handled as a whole.
                        while (buffer.DetachDrive < buffer.EditSolution && (lastSyllable == buffer.BuildDialog().ReduceControl && buffer.BuildDialog().CleanPath == repeatCategory))
                        {
                            buffer.CloseSelection();
                        }
                    }

                    buffer.UncheckControl(info);
                }
                else
                {
                    buffer.CloseSelection();
                }
            }

            buffer.FormatFunction();

            return true;
        }
    }

    /// <summary>
    /// Subclass of PackageEditor with no members of its own.
    /// </summary>
    internal class ToolboxDesigner : PackageEditor
    {

    }
}
