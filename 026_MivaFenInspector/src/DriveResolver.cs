/*
 * Keeps per-group tables: lists of EmulatorLayout records in messageCollection, and GroupResolver
 * boundaries in activeManager that split those lists into consecutive ranges. It also keeps
 * VectorProvider records in childVariable, which are searched by TeltanexSite. The lookup methods
 * binary-search childVariable with the single reusable probe addressAvailable, overwriting its
 * site on every call. SelectMenuItem replays one group's layouts through a LineService, handing
 * each to ProcessMenu. It runs each boundary's handler after the layouts up to that boundary.
 * DisableAssistant and AddAssembly differ only in the FormHelper they build before calling
 * SelectMenuItem.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal partial class DriveResolver
    {
        internal const int lineAvailable = 8;

        internal const int managerInitialized = 255;

        internal uint[] activeMessage;

        internal bool[] lastPropStore;

        /// <summary>
        /// Must stay sorted by lineAvailable as VectorProvider.Compare orders it, because every
        /// lookup uses BinarySearch on it.
        /// </summary>
        internal List<VectorProvider> childVariable;

        internal List<EmulatorLayout>[] messageCollection;

        /// <summary>
        /// Each GroupResolver.lineAvailable is an end position into the same group's
        /// messageCollection list, so the boundaries must be in ascending order.
        /// </summary>
        private List<GroupResolver>[] activeManager;

        /// <summary>
        /// A single probe reused by every lookup. Each lookup overwrites its site before searching.
        /// </summary>
        private VectorProvider addressAvailable;

        private int lockMap;

        internal DriveResolver()
        {
            // Array lengths and the slots that receive lists come from looked-up values. Any slot
            // not assigned stays null.
            activeMessage = new uint[PaneManagerContextEditor.SaveLine(1467334)];

            lastPropStore = new bool[PaneManagerContextEditor.SaveLine(1467338)];

            var layouts = new List<EmulatorLayout>[PaneManagerContextEditor.SaveLine(1467342)];

            layouts[PaneManagerContextEditor.SaveLine(1467346)] = new List<EmulatorLayout>();

            layouts[PaneManagerContextEditor.SaveLine(1467350)] = new List<EmulatorLayout>();

            messageCollection = layouts;

            var groups = new List<GroupResolver>[PaneManagerContextEditor.SaveLine(1467354)];

            groups[PaneManagerContextEditor.SaveLine(1467358)] = new List<GroupResolver>();

            groups[PaneManagerContextEditor.SaveLine(1467362)] = new List<GroupResolver>();

            activeManager = groups;

            childVariable = new List<VectorProvider>();

            addressAvailable = new VectorProvider();
        }

        internal List<GroupResolver>[] DisposeMethod
        {
            get { return activeManager; }
        }

        internal int ExitAssistant
        {
            get { return lockMap; }
            set { lockMap = value; }
        }

        /// <summary>
        /// Returns the matching record's childVariable and sets count to its lastPropStore. A miss,
        /// where BinarySearch returns a negative index, yields looked-up defaults for both.
        /// </summary>
        internal int EditSymbol(TeltanexSite site, out int count)
        {
            addressAvailable.lineAvailable = site;

            var index = childVariable.BinarySearch(addressAvailable, addressAvailable);

            var match = index >= PaneManagerContextEditor.SaveLine(1467166) ? childVariable[index] : null;

            count = match != null ? match.lastPropStore : PaneManagerContextEditor.SaveLine(1467170);

            return match != null ? match.childVariable : PaneManagerContextEditor.SaveLine(1467174);
        }

        internal int ReduceDialog(TeltanexSite site)
        {
            addressAvailable.lineAvailable = site;

            var index = childVariable.BinarySearch(addressAvailable, addressAvailable);

            var match = index >= PaneManagerContextEditor.SaveLine(1467186) ? childVariable[index] : null;

            return match != null ? match.messageCollection : PaneManagerContextEditor.SaveLine(1467190);
        }

        /// <summary>
        /// index selects an element of the match's managerInitialized array. The int casts only
        /// route both branches through a common type before the result is returned as uint.
        /// </summary>
        internal uint JoinEmulator(uint index, TeltanexSite site)
        {
            addressAvailable.lineAvailable = site;

            var position = childVariable.BinarySearch(addressAvailable, addressAvailable);

            var match = position >= PaneManagerContextEditor.SaveLine(1467194) ? childVariable[position] : null;

            return (uint) (match != null ? (int) match.managerInitialized[index] : PaneManagerContextEditor.SaveLine(1467198));
        }

        internal uint CopyLine(uint index, TeltanexSite site)
        {
            addressAvailable.lineAvailable = site;

            var position = childVariable.BinarySearch(addressAvailable, addressAvailable);

            var match = position >= PaneManagerContextEditor.SaveLine(1467202) ? childVariable[position] : null;

            return (uint) (match != null ? (int) match.activeMessage[index] : PaneManagerContextEditor.SaveLine(1467206));
        }

        /// <summary>
        /// Returns the layouts belonging to one boundary: from the end of an earlier boundary entry
        /// (a looked-up start when index is 0) up to this boundary's end. For example, with 3
        /// boundaries, index 4 returns an empty list, while index 3 ends at the full
        /// messageCollection count.
        /// </summary>
        internal List<EmulatorLayout> ReplaceTextFile(uint group, uint index)
        {
            var count = activeManager[group].Count;

            if (index > count)
            {
                return new List<EmulatorLayout>();
            }

            var start = index == 0u
                            ? (uint) PaneManagerContextEditor.SaveLine(1467210)
                            : activeManager[group][(int) index - PaneManagerContextEditor.SaveLine(1467214)].lineAvailable;

            var end = index >= activeManager[group].Count
                          ? (uint) messageCollection[group].Count
                          : activeManager[group][(int) index].lineAvailable;

            return messageCollection[group].GetRange((int) start, (int) (end - start));
        }

        /// <summary>
        /// Adds every layout code of the group to result. Codes already in the set are left as they
        /// are.
        /// </summary>
        internal void HidePartition(uint group, HashSet<uint> result)
        {
            for (var i = PaneManagerContextEditor.SaveLine(1467218); i < messageCollection[group].Count;
                 i += PaneManagerContextEditor.SaveLine(1467222))
            {
                result.Add((uint) messageCollection[group][i].lineAvailable);
            }
        }

        /// <summary>
        /// Sends the service's current entry through the loader's toolbox. If RebuildToolbox
        /// matches, the cursor is reset and DetachStore runs, wrapped in DetachClient/DeployNode
        /// when form.AttachDrive matches. Otherwise the cursor is placed near the end and
        /// PublishReference runs.
        /// </summary>
        internal static bool ProcessMenu(LineService service, FormHelper form,
                                         AssistantLoader loader)
        {
            var settings = service.SelectMenuItem;

            // When settings is empty, a constant decides the early return; otherwise the service's
            // own count does.
            if (settings.ExitToolbar == 0
                    ? PaneManagerContextEditor.SaveLine(1467266) != 0
                    : service.ExitToolbar == PaneManagerContextEditor.SaveLine(1467262))
            {
                return PaneManagerContextEditor.SaveLine(1467270) != 0;
            }

            var result = PaneManagerContextEditor.SaveLine(1467274) != 0;

            service.ChangeDomain(loader.AttachDrive.NavigateSelection());

            if ((loader.AttachDrive.RebuildToolbox() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467278))
            {
                if ((form.AttachDrive ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467282))
                {
                    settings.DetachClient();
                }

                settings.ShowConnection = PaneManagerContextEditor.SaveLine(1467286);

                result = DetachStore(service, loader);

                if ((form.AttachDrive ? 1 : 0) == PaneManagerContextEditor.SaveLine(1467290))
                {
                    settings.DeployNode();
                }
            }
            else
            {
                settings.ShowConnection = settings.ExitToolbar - PaneManagerContextEditor.SaveLine(1467294);

                result = PublishReference(service, loader);
            }

            return result;
        }

        internal void SelectMenuItem(FormHelper form, MethodHelper helper,
                                     NetworkDictionary dictionary, PackageSettings settings)
        {
            var group = form.ToggleDatabase;

            // position is shared across boundaries, so each inner loop continues where the
            // previous one stopped and every layout is processed once.
            var position = PaneManagerContextEditor.SaveLine(1467298);

            var service = new LineService(group, dictionary, settings, form);

            service.LoadReference(new LineService.ReferenceInfo(form));

            for (var i = PaneManagerContextEditor.SaveLine(1467302); i < activeManager[group].Count; i += PaneManagerContextEditor.SaveLine(1467330))
            {
                var entry = activeManager[group][i];

                for (; position < entry.lineAvailable; position += PaneManagerContextEditor.SaveLine(1467326))
                {
                    var layout = messageCollection[group][position];

                    int code = layout.lineAvailable;

                    var loader = form.ReplaceComponent(code);

                    service.QuoteComponent(code);

                    // Each layout's fields are loaded into the service before ProcessMenu consumes
                    // them.
                    service.CloneMenuItem(layout.messageCollection, PaneManagerContextEditor.SaveLine(1467310) != 0);

                    service.DetachRegistry(layout.activeMessage, PaneManagerContextEditor.SaveLine(1467314) != 0);

                    service.ResolveNetwork(layout.managerInitialized, PaneManagerContextEditor.SaveLine(1467318) != 0);

                    service.DetachVector = layout.lastPropStore;

                    service.ViewVector(layout.childVariable, PaneManagerContextEditor.SaveLine(1467322) != 0);

                    ProcessMenu(service, form, loader);
                }

                // Boundaries without a handler only mark where the range ends.
                if (entry.managerInitialized == null)
                {
                    continue;
                }

                entry.managerInitialized.NavigateXmlFile(helper, dictionary, settings);
            }
        }

        internal void DisableAssistant(MethodHelper helper, NetworkDictionary dictionary,
                                       PackageSettings settings)
        {
            var form = new ConfigTree(dictionary.DetachVector);

            SelectMenuItem(form, helper, dictionary, settings);
        }

        internal void AddAssembly(MethodHelper helper, NetworkDictionary dictionary,
                                  PackageSettings settings)
        {
            var form = new PathEventArgs(dictionary.BuildBitmap);

            SelectMenuItem(form, helper, dictionary, settings);
        }

        /// <summary>
        /// Serves both as the searched record and as its own comparer, ordering records by site.
        /// The parameterless constructor allocates both arrays, while the site constructor leaves
        /// them null.
        /// </summary>
        internal class VectorProvider : IComparer<VectorProvider>
        {
            internal TeltanexSite lineAvailable;

            internal uint[] managerInitialized;

            internal uint[] activeMessage;

            internal int lastPropStore;

            internal int childVariable;

            internal int messageCollection;

            internal bool activeManager;

            internal bool addressAvailable;

            internal bool lockMap;

            internal bool rootUri;

            internal bool currentName;

            internal VectorProvider()
            {
                managerInitialized = new uint[PaneManagerContextEditor.SaveLine(2977978)];

                activeMessage = new uint[PaneManagerContextEditor.SaveLine(2977982)];
            }

            internal VectorProvider(TeltanexSite site)
            {
                lineAvailable = site;
            }

            /// <summary>
            /// Orders by lineAvailable only. The less, greater and equal results are looked-up
            /// values.
            /// </summary>
            public int Compare(VectorProvider x, VectorProvider y)
            {
                return x.lineAvailable < y.lineAvailable
                           ? PaneManagerContextEditor.SaveLine(2977974)
                           : x.lineAvailable > y.lineAvailable
                                 ? PaneManagerContextEditor.SaveLine(2977970)
                                 : PaneManagerContextEditor.SaveLine(2977966);
            }
        }

        /// <summary>
        /// A layout record keyed by a ushort code. Its comparer orders by that code alone.
        /// </summary>
        internal class EmulatorLayout : IComparer<EmulatorLayout>
        {
            internal ushort lineAvailable;

            internal bool managerInitialized;

            internal bool activeMessage;

            internal bool lastPropStore;

            internal bool childVariable;

            internal int messageCollection;

            internal TeltanexSite activeManager;

            public int Compare(EmulatorLayout x, EmulatorLayout y)
            {
                return x.lineAvailable < y.lineAvailable
                           ? PaneManagerContextEditor.SaveLine(2977994)
                           : x.lineAvailable > y.lineAvailable
                                 ? PaneManagerContextEditor.SaveLine(2977990)
                                 : PaneManagerContextEditor.SaveLine(2977986);
            }
        }

        /// <summary>
        /// A range boundary: lineAvailable is the exclusive end position in the group's layout
        /// list, and managerInitialized is an optional handler run after that range.
        /// </summary>
        internal class GroupResolver
        {
            internal uint lineAvailable;

            internal BuilderEventArgs managerInitialized;
        }
    }
}
