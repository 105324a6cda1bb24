/*
 * Answers lookups over a NetworkInvoker's two view trees and merges per-component totals held by a
 * MenuConverter. Most static lookups read QuoteView when the selector is 0 and DisposeActivator
 * otherwise. They then walk FreeAspect entries, their ReplaceAction lists, ExitPage selections and
 * the LoadAction menu, returning an index through an out parameter along with a found flag. The
 * component helpers run over the first SortActivator items of InsertProject or AllocatePane;
 * BuildFile zeroes the offsets EnablePage follows, so running it before QuoteReference cancels the
 * pane merging. The classes after DirectoryConverter hold construction-time context, and
 * TemplateInvoker hands its two queries to pluggable strategy objects.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    internal class DirectoryConverter
    {
        /// <summary>
        /// ReduceAspect uses this as its "no FreeAspect entry" value. It must be qualified with the
        /// class name there, because every method's first parameter is also called firstContainer
        /// and hides it.
        /// </summary>
        internal const uint firstContainer = 65535u;
        internal const uint activeAddress = 65535u;
        internal const uint userDataDisposed = 65535u;
        /// <summary>
        /// Shared fallback that ReplaceConnection returns when the menu index is out of range.
        /// Every such caller gets this same array instance, so a write through one result is seen
        /// by all. Its length comes from a HideSolution call made when the class is initialized.
        /// </summary>
        internal static ushort[] currentNode = new ushort[PaneScopeAspectDesigner.HideSolution(1464805)];
        /// <summary>
        /// Picks a FreeAspect entry by preference. userDataDisposed lists wanted ReplaceAspect
        /// values, read from index 1 up to currentNode exclusive, so item 0 is never consulted.
        /// Each preference is searched across all entries before the next one is tried, so
        /// preference order beats entry position. If none match, three fallbacks are tried in turn:
        /// a HideSolution value, then 17, then 18. On success addressSet is the entry index and
        /// queryHeader the matched value; otherwise both are 0 and the result is false.
        /// </summary>
        internal static bool Publish(NetworkInvoker firstContainer, uint activeAddress, uint[] userDataDisposed, uint currentNode, out uint addressSet, out uint queryHeader)
        {
            RegistryConverter registryContainer = (activeAddress == System.UInt32.MinValue) ? firstContainer.QuoteView.PrintDisk : firstContainer.DisposeActivator.PrintDisk;
            for (uint i = 1; i < currentNode; i++)
            {
                for (uint j = 0; j < registryContainer.FreeAspect.Length; j++)
                {
                    // Example: preferences [-, 5, 3] with currentNode 3 search for 5 first. If
                    // only entry 4 has 5 while entry 0 has 3, the result is addressSet 4 and
                    // queryHeader 5.
                    if ((uint)(int)registryContainer.FreeAspect[j].ReplaceAspect == userDataDisposed[i])
                    {
                        addressSet = j;
                        queryHeader = userDataDisposed[i];
                        return true;
                    }
                }
            }
            for (uint j = 0; j < registryContainer.FreeAspect.Length; j++)
            {
                if ((int)registryContainer.FreeAspect[j].ReplaceAspect == PaneScopeAspectDesigner.HideSolution(1464369))
                {
                    addressSet = j;
                    // The reported value comes from its own HideSolution call rather than being
                    // read from the matched entry.
                    queryHeader = (uint)PaneScopeAspectDesigner.HideSolution(1464373);
                    return true;
                }
            }
            for (uint i = 0; i < registryContainer.FreeAspect.Length; i++)
            {
                if ((int)registryContainer.FreeAspect[i].ReplaceAspect == 17)
                {
                    addressSet = i;
                    queryHeader = 17;
                    return true;
                }
            }
            for (uint i = 0; i < registryContainer.FreeAspect.Length; i++)
            {
                if ((int)registryContainer.FreeAspect[i].ReplaceAspect == 18)
                {
                    addressSet = i;
                    queryHeader = 18;
                    return true;
                }
            }
            addressSet = 0;
            queryHeader = 0;
            return false;
        }
        /// <summary>
        /// Picks an action index within FreeAspect entry userDataDisposed. The first addressSet
        /// values of currentNode are preferences, tried in order from index 0, each matched by
        /// CleanAction against ReplaceAction items 0 to NavigateTeltanex exclusive. If none match,
        /// a single HideSolution value is tried as a fallback. An entry index of 65535 skips the
        /// search, and any miss leaves queryHeader 0 with false.
        /// </summary>
        internal static bool ReduceAspect(NetworkInvoker firstContainer, uint activeAddress, uint userDataDisposed, uint[] currentNode, uint addressSet, out uint queryHeader)
        {
            if (userDataDisposed != DirectoryConverter.firstContainer)
            {
                var registryContainer = activeAddress == System.UInt32.MinValue ? firstContainer.QuoteView.PrintDisk : firstContainer.DisposeActivator.PrintDisk;
                for (uint i = 0; i < addressSet; ++i)
                {
                    // The scan bound is NavigateTeltanex rather than the array length, so
                    // ReplaceAction must hold at least that many items.
                    for (uint j = 0; j < registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.NavigateTeltanex; ++j)
                    {
                        if ((uint)(int)registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction[j].CleanAction == currentNode[i])
                        {
                            queryHeader = j;

                            return true;
                        }
                    }
                }
                for (uint j = 0; j < registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.NavigateTeltanex; ++j)
                {
                    if ((int)registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction[j].CleanAction == PaneScopeAspectDesigner.HideSolution(1464473))
                    {
                        queryHeader = j;

                        return true;
                    }
                }
            }

            queryHeader = 0;

            return false;
        }
        /// <summary>
        /// Finds which menu item linked from an action's ExitPage selection has a ReplaceView equal
        /// to addressSet. userDataDisposed and currentNode pick the FreeAspect entry and its
        /// ReplaceAction item, and both are bounds-checked. IncreaseWindow holds indexes into
        /// LoadAction, and the first one whose ReplaceView matches is returned as queryHeader. A
        /// null IncreaseWindow or out-of-range indexes give false and 0.
        /// </summary>
        internal static bool SplitBookmark(NetworkInvoker firstContainer, uint activeAddress, uint userDataDisposed, uint currentNode, uint addressSet, out uint queryHeader)
        {
            RegistryConverter registryContainer = null;
            MenuCollection menuContainer = null;

            // Only 0 (QuoteView) and UInt32.MaxValue (DisposeActivator) choose containers here.
            // The other lookups treat every nonzero selector as DisposeActivator.
            if (activeAddress == System.UInt32.MinValue)
            {
                registryContainer = firstContainer.QuoteView.PrintDisk;
                menuContainer = firstContainer.QuoteView.SplitAspect;
            }
            else if (activeAddress == System.UInt32.MaxValue)
            {
                registryContainer = firstContainer.DisposeActivator.PrintDisk;
                menuContainer = firstContainer.DisposeActivator.SplitAspect;
            }

            if ((userDataDisposed < registryContainer.FreeAspect.Length) && (currentNode < registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction.Length))
            {
                SelectionType e = registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction[currentNode].ExitPage;
                if (e.IncreaseWindow != null)
                {
                    int rc = e.IncreaseWindow.Length;
                    for (uint i = 0; i < rc; ++i)
                    {
                        int f = e.IncreaseWindow[i];
                        if (addressSet == (uint)(int)menuContainer.LoadAction[f].ReplaceView)
                        {
                            queryHeader = (uint)f;
                            return true;
                        }
                    }
                }
            }

            queryHeader = 0;
            return false;
        }
        /// <summary>
        /// Searches the selected LoadAction menu in order for the first item whose ReplaceView
        /// equals userDataDisposed, and returns its position in currentNode. When several items
        /// match, the lowest index wins; when none match, the result is 0 with false.
        /// </summary>
        internal static bool Join(NetworkInvoker firstContainer, uint activeAddress, uint userDataDisposed, out uint currentNode)
        {
            MenuCollection menuContainer = (activeAddress == System.UInt32.MinValue) ? firstContainer.QuoteView.SplitAspect : firstContainer.DisposeActivator.SplitAspect;

            int menuCount = menuContainer.LoadAction.Length;

            for (int i = 0; i < menuCount; ++i)
            {
                if (userDataDisposed == (uint)(int)menuContainer.LoadAction[i].ReplaceView)
                {
                    currentNode = (uint)i;
                    return true;
                }
            }

            currentNode = 0;
            return false;
        }
        /// <summary>
        /// Returns the selected tree's AttachAddin.TestEmulator, the same count that
        /// UncheckEmulator uses as its exclusive upper bound for QuoteView.
        /// </summary>
        internal static uint ToggleResource(NetworkInvoker firstContainer, uint activeAddress)
        {
            StubTree AttachAddin = (activeAddress == System.UInt32.MinValue) ? firstContainer.QuoteView.AttachAddin : firstContainer.DisposeActivator.AttachAddin;
            return AttachAddin.TestEmulator;
        }
        /// <summary>
        /// Returns the InsertIcon array of LoadAction item userDataDisposed. An out-of-range index
        /// yields the shared static currentNode array.
        /// </summary>
        internal static ushort[] ReplaceConnection(NetworkInvoker firstContainer, uint activeAddress, uint userDataDisposed, uint currentNode)
        {
            MenuCollection menuContainer = (activeAddress == System.UInt32.MinValue) ? firstContainer.QuoteView.SplitAspect : firstContainer.DisposeActivator.SplitAspect;
            return userDataDisposed < menuContainer.LoadAction.Length ? menuContainer.LoadAction[userDataDisposed].NavigatePlugin.InsertIcon : DirectoryConverter.currentNode;
        }
        internal static bool DetachControl(NetworkInvoker firstContainer, uint activeAddress, int[] userDataDisposed, ref uint currentNode, out uint addressSet)
        {
            addressSet = 0;
            return false;
        }
        /// <summary>
        /// Returns true when a link was found: a missing entry gives addressSet 0 and queryHeader 0,
        /// and a DetachAssistant of 65535 gives queryHeader 0.
        /// </summary>
        internal static bool FormatPackage(NetworkInvoker firstContainer, uint activeAddress, uint userDataDisposed, uint currentNode, out uint addressSet, out uint queryHeader)
        {
            // The test here is written as != 0, which splits the two trees the same way as the ==
            // 0 form used elsewhere.
            MenuCollection menuContainer = (activeAddress != System.UInt32.MinValue) ? firstContainer.DisposeActivator.SplitAspect : firstContainer.QuoteView.SplitAspect;
            RegistryConverter registryContainer = (activeAddress != System.UInt32.MinValue) ? firstContainer.DisposeActivator.PrintDisk : firstContainer.QuoteView.PrintDisk;

            SelectionType e = null;

            // Both indexes are bounds-checked, so an out-of-range entry or action leaves e null
            // and takes the zero branch.
            if ((userDataDisposed < registryContainer.FreeAspect.Length) && (currentNode < registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction.Length))
            {
                e = registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction[currentNode].ExitPage;
            }

            if (e != null)
            {
                // DetachAssistant is an index into LoadAction, and that item's ReplaceView becomes
                // queryHeader. The 65535 marker is tested first, so it is never used to index the
                // menu.
                addressSet = e.DetachAssistant;
                queryHeader = (addressSet == System.UInt16.MaxValue) ? 0 : (uint)(int)menuContainer.LoadAction[e.DetachAssistant].ReplaceView;
            }
            else
            {
                addressSet = 0;
                queryHeader = 0;
            }

            return ((e != null && addressSet != System.UInt16.MaxValue) ? true : false);
        }
        /// <summary>
        /// Fills addressSet with ReplaceView-to-LoadAction-index pairs for every menu item listed
        /// in a selection's IncreaseWindow. The selection is the action's ExitPage when both
        /// indexes are in range, or the entry's ChangeDeployment when only the action index is out
        /// of range. An out-of-range entry adds nothing, and keys already in the dictionary are
        /// overwritten.
        /// </summary>
        internal static void CleanEditor(NetworkInvoker firstContainer, uint activeAddress, uint userDataDisposed, uint currentNode, Dictionary<int, int> addressSet)
        {

            MenuCollection menuContainer = (activeAddress != System.UInt32.MinValue) ? firstContainer.DisposeActivator.SplitAspect : firstContainer.QuoteView.SplitAspect;
            RegistryConverter registryContainer = (activeAddress != System.UInt32.MinValue) ? firstContainer.DisposeActivator.PrintDisk : firstContainer.QuoteView.PrintDisk;

            SelectionType e = null;

            if ((userDataDisposed < registryContainer.FreeAspect.Length) && (currentNode < registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction.Length))
            {
                e = registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ReplaceAction[currentNode].ExitPage;
            }
            else if ((userDataDisposed < registryContainer.FreeAspect.Length))
            {
                e = registryContainer.FreeAspect[userDataDisposed].DisposeDatabase.ChangeDeployment;
            }

            if (e != null)
            {
                int bordersCount = e.IncreaseWindow.Length;
                // Walking backwards lets earlier items win. If IncreaseWindow is [4, 7] and both
                // items have ReplaceView 9, index 1 writes 9 to 7, then index 0 overwrites it with
                // 9 to 4.
                for (int i = bordersCount - 1; i >= 0; i--)
                {
                    addressSet[(int)menuContainer.LoadAction[e.IncreaseWindow[i]].ReplaceView] = e.IncreaseWindow[i];
                }
            }

        }
        /// <summary>
        /// Checks a view of QuoteView only: indexes at or above AttachAddin.TestEmulator return
        /// false before anything is built. Otherwise the remaining arguments are bundled into a
        /// RegistryInvoker, and a VectorDictionary over QuoteView supplies the BitmapResolver for
        /// the index. That resolver's Publish result is returned.
        /// </summary>
        internal static bool UncheckEmulator(NetworkInvoker firstContainer, int activeAddress, int[] userDataDisposed, int currentNode, int addressSet, bool queryHeader)
        {
            NodeManager menusContainer = firstContainer.QuoteView;
            if (activeAddress >= menusContainer.AttachAddin.TestEmulator)
            {
                return false;
            }

            RegistryInvoker d = new RegistryInvoker(firstContainer, userDataDisposed, currentNode, addressSet, queryHeader);
            VectorDictionary vectorAddin = new VectorDictionary(menusContainer);
            BitmapResolver mmc = vectorAddin.Publish(activeAddress);
            return mmc.Publish(d);
        }
        /// <summary>
        /// Passes a fresh SolutionContext, together with a flag that is true only when SortDisk
        /// equals a HideSolution value.
        /// </summary>
        internal static void IncreaseDatabase(MenuConverter firstContainer)
        {
            firstContainer.OrderProject(new BitmapInfo.SolutionContext(), firstContainer.SortDisk == PaneScopeAspectDesigner.HideSolution(1464669));
        }
        /// <summary>
        /// For each of the first SortActivator components in AllocatePane, resolves DeployProject
        /// through the NetworkInvoker's SearchAction into QuoteReference. It also sets EnablePage
        /// to a fixed byte from HideSolution. AllocatePane must hold at least SortActivator items.
        /// </summary>
        internal static void DeployProject(NetworkInvoker firstContainer, MenuConverter activeAddress)
        {
            DeviceCollection p2tContainer = firstContainer.SearchAction;

            int ac = activeAddress.SortActivator;
            BitmapInfo[] comps = activeAddress.AllocatePane;
            for (int i = 0; i < ac; i++)
            {
                comps[i].QuoteReference = p2tContainer.ChangeFile(comps[i].DeployProject);
                comps[i].EnablePage = (byte)PaneScopeAspectDesigner.HideSolution(1464677);
            }
        }
        /// <summary>
        /// Has the same effect as DeployProject, because it simply forwards to it.
        /// </summary>
        internal static void InsertBookmark(NetworkInvoker firstContainer, MenuConverter activeAddress)
        {
            DirectoryConverter.DeployProject(firstContainer, activeAddress);
        }
        /// <summary>
        /// Zeroes CleanEditor and UncheckEmulator on the first SortActivator items of
        /// InsertProject. EnablePage reads CleanEditor as the offset to the pane it merges and
        /// stops at 0, which is why this cancels later pane merging.
        /// </summary>
        internal static void BuildFile(NetworkInvoker firstContainer, MenuConverter activeAddress)
        {
            int ac = activeAddress.SortActivator;
            for (int i = 0; i < ac; i++)
            {
                activeAddress.InsertProject[i].CleanEditor = 0;
                activeAddress.InsertProject[i].UncheckEmulator = 0;
            }
        }
        internal static void GenerateForm(NetworkInvoker firstContainer, MenuConverter activeAddress)
        {

        }
        /// <summary>
        /// Merges the per-component totals of InsertProject in two optional passes. First, when
        /// valuesPosition masked by a HideSolution value exceeds a threshold, EnablePage runs for
        /// every component with a HideSolution depth budget. Because EnablePage clears each offset
        /// it follows, a component already merged by recursion is skipped when the loop reaches it.
        /// Second, when the UpdateIcon comparison agrees with a HideSolution flag, each component
        /// gets JoinFile times its FormatPackage added to DetachControl.
        /// </summary>
        internal static void QuoteReference(NetworkInvoker firstContainer, MenuConverter activeAddress)
        {
            int ac = activeAddress.SortActivator;
            // DisconnectDirectory runs before InsertProject and GenerateResource are read, so the
            // passes below see whatever state it leaves.
            if (activeAddress.PublishServer == true)
            {
                activeAddress.DisconnectDirectory();
            }
            ComponentSet[] comps = activeAddress.InsertProject;

            // This is the same CommandQueue that AssemblyQueue captures. EnablePage uses it to
            // decide how totals are combined.
            CommandQueue ctr2 = activeAddress.GenerateResource.activeAddress;

            if ((uint)(activeAddress.valuesPosition & PaneScopeAspectDesigner.HideSolution(1464705)) > (uint)PaneScopeAspectDesigner.HideSolution(1464709))
                for (int i = 0; i < ac; i++)
                {
                    DirectoryConverter.EnablePage(comps, ac, i, ctr2, PaneScopeAspectDesigner.HideSolution(1464717));
                }

            if ((firstContainer.UpdateIcon == PaneScopeAspectDesigner.ReduceAspect(1464725)) == (PaneScopeAspectDesigner.HideSolution(1464733) != 0))
                for (int i = 0; i < ac; i++)
                {
                    // Components with FormatPackage 0 are skipped. Math.Round uses banker's
                    // rounding by default, so a product of 2.5 adds 2 and a product of 3.5 adds 4.
                    if (comps[i].FormatPackage != 0)
                        comps[i].DetachControl += (int)Math.Round(firstContainer.JoinFile * comps[i].FormatPackage);
                }
        }
        /// <summary>
        /// Recursively folds the totals of a linked component into component userDataDisposed.
        /// CleanEditor holds a relative offset to the linked entry (pane = index + offset), and
        /// UncheckEmulator holds flags. activeAddress is the component count, and addressSet is a
        /// depth budget that drops by 1 per level. Example: entry 0 with offset 2 links to entry 2;
        /// entry 0's offset is cleared, entry 2 is merged first with a budget one lower, then its
        /// DetachControl and FormatPackage are added to entry 0.
        /// </summary>
        internal static void EnablePage(ComponentSet[] firstContainer, int activeAddress, int userDataDisposed, CommandQueue currentNode, int addressSet)
        {
            int paneIndex = firstContainer[userDataDisposed].CleanEditor;
            int suitsCount = firstContainer[userDataDisposed].UncheckEmulator;
            if (paneIndex == 0)
                return;

            // set form as already updated
            firstContainer[userDataDisposed].CleanEditor = 0;

            int pane = userDataDisposed + paneIndex;
            // A link that points past the last component is dropped, even though its offset has
            // already been cleared.
            if (pane >= activeAddress)
                return;

            // When the depth budget reaches a HideSolution value, the chain ends here.
            if (addressSet == PaneScopeAspectDesigner.HideSolution(1464761))
                return;

            // Recursing first makes the linked entry's totals complete before they are added here.
            // Because offsets are cleared on entry, a chain that loops back stops instead of
            // recursing again.
            DirectoryConverter.EnablePage(firstContainer, activeAddress, pane, currentNode, addressSet - 1);

            // When the masked flags exceed a threshold, only one of the two totals is merged,
            // chosen by PaneSettings.DetachControl on the CommandQueue. The range adjustment below
            // is then skipped.
            if ((uint)(suitsCount & PaneScopeAspectDesigner.HideSolution(1464769)) > (uint)PaneScopeAspectDesigner.HideSolution(1464773))
            {
                if (PaneSettings.DetachControl(currentNode))
                    firstContainer[userDataDisposed].FormatPackage += firstContainer[pane].FormatPackage;
                else
                    firstContainer[userDataDisposed].DetachControl += firstContainer[pane].DetachControl;

                return;
            }

            firstContainer[userDataDisposed].DetachControl += firstContainer[pane].DetachControl;
            firstContainer[userDataDisposed].FormatPackage += firstContainer[pane].FormatPackage;

            // For two specific CommandQueue values, the ToggleResource and ReplaceConnection of
            // entries from pane up to this entry (exclusive) are subtracted; that range is
            // non-empty only for a negative offset. For any other value, entries after pane up to
            // a bound set by HideSolution past this entry are added instead.
            if ((int)currentNode == PaneScopeAspectDesigner.HideSolution(1464777) || (int)currentNode == PaneScopeAspectDesigner.HideSolution(1464781))
            {
                for (int i = pane; i < userDataDisposed; i++)
                {
                    firstContainer[userDataDisposed].DetachControl -= firstContainer[i].ToggleResource;
                    firstContainer[userDataDisposed].FormatPackage -= firstContainer[i].ReplaceConnection;
                }
            }
            else
            {
                for (int i = pane + 1; i < (userDataDisposed + PaneScopeAspectDesigner.HideSolution(1464801)); i++)
                {
                    firstContainer[userDataDisposed].DetachControl += firstContainer[i].ToggleResource;
                    firstContainer[userDataDisposed].FormatPackage += firstContainer[i].ReplaceConnection;
                }
            }
        }
        /// <summary>
        /// Builds a DeviceDesigner over the three objects and publishes the NetworkInvoker's
        /// SortDisk option through it.
        /// </summary>
        internal static void PrintNetwork(ViewQueue firstContainer, NetworkInvoker activeAddress, MenuConverter userDataDisposed)
        {
            ToolbarSet dp2ttOption = activeAddress.SortDisk;
            DeviceDesigner d = new DeviceDesigner(firstContainer, activeAddress, userDataDisposed);
            d.Publish(dp2ttOption);
        }
    }
    /// <summary>
    /// Pairs a uint with an EmulatorInvoker. Both are set by the constructor and have private
    /// setters, so outside code can only read them.
    /// </summary>
    internal class ActivatorScope
    {
        internal ActivatorScope(uint firstContainer, EmulatorInvoker activeAddress)
        {
            HideSolution = firstContainer;
            OrderPackage = activeAddress;
        }

        internal uint HideSolution { get; private set; }
        internal EmulatorInvoker OrderPackage { get; private set; }
    }
    /// <summary>
    /// Bundles a ViewQueue, a NetworkInvoker and a MenuConverter, and reads
    /// GenerateResource.activeAddress once at construction. If that reference is reassigned later,
    /// Join still returns the queue captured here.
    /// </summary>
    internal class AssemblyQueue
    {
        internal AssemblyQueue(ViewQueue firstContainer, NetworkInvoker activeAddress, MenuConverter userDataDisposed)
        {
            Publish = firstContainer;
            ReduceAspect = activeAddress;
            SplitBookmark = userDataDisposed;
            Join = userDataDisposed.GenerateResource.activeAddress;
        }

        internal ViewQueue Publish { get; private set; }
        internal NetworkInvoker ReduceAspect { get; private set; }
        internal MenuConverter SplitBookmark { get; private set; }
        internal CommandQueue Join { get; private set; }
    }
    /// <summary>
    /// Carries the context for one query: a view queue, a menu converter, a network invoker and an
    /// int. It answers its two lookups by passing itself to strategy objects supplied at
    /// construction, so the behaviour depends on which IconSerializer and ToolbarProvider
    /// subclasses are given.
    /// </summary>
    internal class TemplateInvoker
    {
        private ViewQueue firstContainer;
        private MenuConverter activeAddress;
        private NetworkInvoker userDataDisposed;
        private int currentNode;
        private IconSerializer addressSet;
        private ToolbarProvider queryHeader;

        internal TemplateInvoker(ViewQueue firstContainer, MenuConverter activeAddress, NetworkInvoker userDataDisposed, int currentNode, IconSerializer addressSet, ToolbarProvider queryHeader)
        {
            this.firstContainer = firstContainer;
            this.activeAddress = activeAddress;
            this.userDataDisposed = userDataDisposed;
            this.currentNode = currentNode;
            this.addressSet = addressSet;
            this.queryHeader = queryHeader;
        }

        internal ViewQueue SplitBookmark { get { return firstContainer; } }
        internal MenuConverter Join { get { return activeAddress; } }
        internal NetworkInvoker ToggleResource { get { return userDataDisposed; } }
        internal int ReplaceConnection { get { return currentNode; } }

        /// <summary>
        /// Delegates to the IconSerializer strategy, passing this instance so the strategy can read
        /// the context properties.
        /// </summary>
        internal bool DetachControl(int firstContainer, out int activeAddress, out int userDataDisposed)
        {
            return this.addressSet.BuildDomain(this, firstContainer, out activeAddress, out userDataDisposed);
        }
        /// <summary>
        /// Follows the same pattern as DetachControl, but uses the ToolbarProvider strategy.
        /// </summary>
        internal bool FormatPackage(int firstContainer, int activeAddress, out int userDataDisposed)
        {
            return this.queryHeader.BuildDomain(this, firstContainer, activeAddress, out userDataDisposed);
        }
        /// <summary>
        /// Default strategy: reports no result, with both outputs set to 0. Subclasses override
        /// BuildDomain.
        /// </summary>
        internal class IconSerializer
        {
            internal virtual bool BuildDomain(TemplateInvoker firstContainer, int activeAddress, out int userDataDisposed, out int currentNode)
            {
                userDataDisposed = 0;
                currentNode = 0;

                return false;
            }
        }
        /// <summary>
        /// Answers the query by forwarding to a StoreInfo's JoinForm.
        /// </summary>
        internal class DriveLayout : IconSerializer
        {
            private StoreInfo firstContainer;

            internal DriveLayout(StoreInfo firstContainer)
            {
                this.firstContainer = firstContainer;
            }
            /// <summary>
            /// The field and the first parameter share the name firstContainer. this.firstContainer
            /// is the StoreInfo, while the bare name is the TemplateInvoker being answered.
            /// </summary>
            internal override bool BuildDomain(TemplateInvoker firstContainer, int activeAddress, out int userDataDisposed, out int currentNode)
            {
                return this.firstContainer.JoinForm(firstContainer, activeAddress, out userDataDisposed, out currentNode);
            }
        }
        /// <summary>
        /// Keeps no state and forwards to the static TemplateProvider.InsertBookmark.
        /// </summary>
        internal class BookmarkScope : IconSerializer
        {
            internal BookmarkScope()
            {
            }
            internal override bool BuildDomain(TemplateInvoker firstContainer, int activeAddress, out int userDataDisposed, out int currentNode)
            {
                return TemplateProvider.InsertBookmark(firstContainer, activeAddress, out userDataDisposed, out currentNode);
            }
        }
        /// <summary>
        /// Default strategy for the two-int query: returns false with the output set to 0.
        /// </summary>
        internal class ToolbarProvider
        {
            internal virtual bool BuildDomain(TemplateInvoker firstContainer, int activeAddress, int userDataDisposed, out int currentNode)
            {
                currentNode = 0;

                return false;
            }
        }
        /// <summary>
        /// Forwards to StoreInfo.SortConfig. As in DriveLayout, this.firstContainer is the
        /// StoreInfo and the parameter is the TemplateInvoker.
        /// </summary>
        internal class FileOptions : ToolbarProvider
        {
            private StoreInfo firstContainer;
            internal FileOptions(StoreInfo firstContainer)
            {
                this.firstContainer = firstContainer;
            }
            internal override bool BuildDomain(TemplateInvoker firstContainer, int activeAddress, int userDataDisposed, out int currentNode)
            {
                return this.firstContainer.SortConfig(firstContainer, activeAddress, userDataDisposed, out currentNode);
            }
        }
        /// <summary>
        /// Keeps no state and forwards to TemplateProvider.BuildFile.
        /// </summary>
        internal class PathTable : ToolbarProvider
        {
            internal PathTable()
            {

            }
            internal override bool BuildDomain(TemplateInvoker firstContainer, int activeAddress, int userDataDisposed, out int currentNode)
            {
                return TemplateProvider.BuildFile(firstContainer, activeAddress, userDataDisposed, out currentNode);
            }
        }
    }
}
