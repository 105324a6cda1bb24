/*
 * Validates a ContextConverter document against a chosen FileDesigner level and, if validation
 * passes, writes the document to a file or stream. A NetworkList instance is built for one level,
 * walks the document's AddinHelper tree from its CleanComponent root, and appends a
 * DockingPaneContext entry to lastPropStore for each rule the tree breaks. The walk must run in a
 * set order: ReplaceTextFile sets the childVariable and messageCollection flags before
 * HidePartition descends into the nodes whose checks read those flags. After the walk, a list
 * longer than a threshold is thrown inside an EditorContext exception. Otherwise RemoveProcess
 * stamps level-specific values onto the document's TestSelection before the document is saved.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Holds the results of one validation pass, so an instance should not be shared between passes
    /// that run at the same time.
    /// </summary>
    public class NetworkList : MenuProvider
    {
        /// <summary>
        /// Serves as a visited set for the nodes CopyMethod has handled, so a node reached by more
        /// than one key or recursion path is checked only once; ExitAssistant clears it at the
        /// start of each pass.
        /// </summary>
        private Dictionary<AddinHelper, bool> lineAvailable;
        /// <summary>
        /// Holds the validation level passed to the constructor; it chooses the level text, which
        /// extra root checks run, the DisposeGroup check in CopyMethod, and the values
        /// RemoveProcess writes.
        /// </summary>
        private FileDesigner managerInitialized;
        /// <summary>
        /// Holds the level text built in the constructor, which is placed inside most of the
        /// messages added to lastPropStore.
        /// </summary>
        private string activeMessage;
        /// <summary>
        /// Collects one DockingPaneContext per violation found during a pass; both DisposeMethod
        /// and EditConfig compare its count with a threshold and pass the whole list to the thrown
        /// EditorContext.
        /// </summary>
        private List<DockingPaneContext> lastPropStore;

        /// <summary>
        /// Both flags are set only in ReplaceTextFile and read later in ShowConnection and
        /// BuildBitmap, so they must be set before HidePartition runs; EditConfig resets them, and
        /// a new instance starts with both false.
        /// </summary>
        private bool childVariable, messageCollection;

        /// <summary>
        /// Ensures the message list exists; the public constructor chains here so every instance
        /// has an empty list before any check adds to it.
        /// </summary>
        private NetworkList()
        {
            lastPropStore = new List<DockingPaneContext>();
        }

        /// <summary>
        /// Chooses the level text by grouping the levels: one level has its own text, two groups of
        /// three levels share a text each, and any other value, including one outside the enum,
        /// gets the default text.
        /// </summary>
        public NetworkList(FileDesigner lineAvailable) : this()
        {
            managerInitialized = lineAvailable;
            switch (lineAvailable)
            {
                case FileDesigner.lineAvailable:
                    activeMessage = IconConverterContextEditor.NavigateXmlFile(29874);
                    break;
                case FileDesigner.managerInitialized:
                case FileDesigner.activeMessage:
                case FileDesigner.lastPropStore:
                    activeMessage = IconConverterContextEditor.NavigateXmlFile(29889);
                    break;
                case FileDesigner.childVariable:
                case FileDesigner.messageCollection:
                case FileDesigner.activeManager:
                    activeMessage = IconConverterContextEditor.NavigateXmlFile(29904);
                    break;
                default:
                    activeMessage = IconConverterContextEditor.NavigateXmlFile(29863);
                    break;
            }

            // The visited dictionary is created here, so it exists before the first call to
            // ExitAssistant clears it.
            this.lineAvailable = new Dictionary<AddinHelper, bool>();
        }

        /// <summary>
        /// Validates DesignDocument and tag definition requirements.
        /// </summary>
        /// <param name="lineAvailable">DesignDocument instance to validate.</param>
        /// <param name="managerInitialized">Path of the file in which to save the result of document validation.</param>
        /// <param name="activeMessage">DesignDocument validation level.</param>
        public static void DisposeMethod(ContextConverter lineAvailable, String managerInitialized, FileDesigner activeMessage)
        {
            // Opens the target file with mode, access and share values obtained from
            // PaneManagerContextEditor.SaveLine; the stream overload performs the validation and
            // the save.
            FileStream fs = new FileStream(managerInitialized, (FileMode)PaneManagerContextEditor.SaveLine(23081), (FileAccess)PaneManagerContextEditor.SaveLine(23085), (FileShare)PaneManagerContextEditor.SaveLine(23089));
            // If the stream overload throws the validation exception, Flush and Close are skipped,
            // but the finally block still disposes the stream.
            try {
                DisposeMethod(lineAvailable, fs, activeMessage);
                fs.Flush();
                fs.Close();
            } finally {
                if (fs != null)
                    fs.Dispose();
            }
        }

        /// <summary>
        /// Validates DesignDocument and tag definition requirements.
        /// </summary>
        /// <param name="lineAvailable">DesignDocument instance to validate.</param>
        /// <param name="managerInitialized">Stream in which to save the result of document validation.</param>
        /// <param name="activeMessage">DesignDocument validation level.</param>
        public static void DisposeMethod(ContextConverter lineAvailable, Stream managerInitialized, FileDesigner activeMessage)
        {
            // Obtains a Random from the document's ChangeDomain and draws one number, which is
            // passed to ProcessControl before the checks and later stored in QuoteComponent.
            Random activeSyncObject = lineAvailable.ChangeDomain.ClearResource();
            int enumerator = activeSyncObject.Next();

            // A new instance is made for each call, so the visited set, the message list and both
            // flags start empty or false.
            NetworkList lastMessage = new NetworkList(activeMessage);

            lineAvailable.ProcessControl(enumerator);

            // The recursion flag passed to the walk is computed from a SaveLine value rather than
            // taken from the caller, unlike EditConfig.
            lastMessage.ExitAssistant(lineAvailable.CleanComponent, PaneManagerContextEditor.SaveLine(23093) != 0);
            // The document is saved only when the number of collected violations does not exceed
            // the threshold; otherwise the exception is thrown before RemoveProcess and
            // LoadReference run.
            if (lastMessage.lastPropStore.Count > PaneManagerContextEditor.SaveLine(23097))
            {
                throw new EditorContext((ServerStream)PaneManagerContextEditor.SaveLine(23101), IconConverterContextEditor.NavigateXmlFile(21893), lastMessage.lastPropStore);
            }

            // Runs only after validation has passed, so level-specific settings are never written
            // to a document that failed.
            lastMessage.RemoveProcess(lineAvailable);

            lineAvailable.QuoteComponent = enumerator;

            // Writes the document to the caller's stream, which this overload neither flushes nor
            // closes.
            lineAvailable.LoadReference(managerInitialized);
        }

        /// <summary>
        /// Resets the message list and both flags first, so results from an earlier pass on the
        /// same instance cannot carry over into this one.
        /// </summary>
        internal override void EditConfig(ContextConverter lineAvailable, Boolean managerInitialized)
        {
            lastPropStore.Clear();
            childVariable = messageCollection = false;

            ExitAssistant(lineAvailable.CleanComponent, managerInitialized);

            // Raises the same exception as DisposeMethod when the violations exceed the threshold,
            // but it neither stamps the document nor saves it.
            if (lastPropStore.Count > PaneManagerContextEditor.SaveLine(23105))
            {
                throw new EditorContext((ServerStream)PaneManagerContextEditor.SaveLine(23109), IconConverterContextEditor.NavigateXmlFile(21893), lastPropStore);
            }
        }

        internal override void RemoveProcess(ContextConverter lineAvailable)
        {
            // EditSymbol on TestSelection is set for every level, while the two text properties
            // are set only for the seven listed levels; any other value leaves them unchanged.
            lineAvailable.TestSelection.EditSymbol = PaneManagerContextEditor.SaveLine(23113) != 0;
            // Each listed level writes its own pair of texts, and several levels share one of the
            // two texts, for example the three levels that share the middle constructor text also
            // share the first text written here.
            switch (managerInitialized)
            {
                case FileDesigner.lineAvailable:
                    lineAvailable.TestSelection.AttachNetwork = IconConverterContextEditor.NavigateXmlFile(13884);
                    lineAvailable.TestSelection.ReduceDialog = IconConverterContextEditor.NavigateXmlFile(13887);
                    break;
                case FileDesigner.managerInitialized:
                    lineAvailable.TestSelection.AttachNetwork = IconConverterContextEditor.NavigateXmlFile(21958);
                    lineAvailable.TestSelection.ReduceDialog = IconConverterContextEditor.NavigateXmlFile(1308);
                    break;
                case FileDesigner.activeMessage:
                    lineAvailable.TestSelection.AttachNetwork = IconConverterContextEditor.NavigateXmlFile(21958);
                    lineAvailable.TestSelection.ReduceDialog = IconConverterContextEditor.NavigateXmlFile(13887);
                    break;
                case FileDesigner.lastPropStore:
                    lineAvailable.TestSelection.AttachNetwork = IconConverterContextEditor.NavigateXmlFile(21958);
                    lineAvailable.TestSelection.ReduceDialog = IconConverterContextEditor.NavigateXmlFile(21961);
                    break;
                case FileDesigner.childVariable:
                    lineAvailable.TestSelection.AttachNetwork = IconConverterContextEditor.NavigateXmlFile(21964);
                    lineAvailable.TestSelection.ReduceDialog = IconConverterContextEditor.NavigateXmlFile(1308);
                    break;
                case FileDesigner.messageCollection:
                    lineAvailable.TestSelection.AttachNetwork = IconConverterContextEditor.NavigateXmlFile(21964);
                    lineAvailable.TestSelection.ReduceDialog = IconConverterContextEditor.NavigateXmlFile(13887);
                    break;
                case FileDesigner.activeManager:
                    lineAvailable.TestSelection.AttachNetwork = IconConverterContextEditor.NavigateXmlFile(21964);
                    lineAvailable.TestSelection.ReduceDialog = IconConverterContextEditor.NavigateXmlFile(21961);
                    break;
            }
        }

        /// <summary>
        /// Inside this method, managerInitialized is the boolean parameter and
        /// this.managerInitialized is the level field; both are passed separately to HidePartition.
        /// </summary>
        private void ExitAssistant(AddinHelper lineAvailable, Boolean managerInitialized)
        {
            // Clearing the visited set here lets one instance run several passes without skipping
            // nodes it saw before.
            this.lineAvailable.Clear();

            // Compares the level's integer value with a SaveLine value, so EditSymbol runs only
            // for that one level; the next check uses its own SaveLine value to gate
            // AttachNetwork.
            if ((int)this.managerInitialized == PaneManagerContextEditor.SaveLine(23117))
            {
                EditSymbol(lineAvailable, activeMessage);
            }

            if ((int)this.managerInitialized == PaneManagerContextEditor.SaveLine(23121))
            {
                AttachNetwork(lineAvailable, activeMessage);
            }

            // The root checks below run for every level, and each one adds to lastPropStore
            // independently, so one document can produce several messages.
            ReduceDialog(lineAvailable, activeMessage);

            JoinEmulator(lineAvailable, activeMessage);

            CopyLine(lineAvailable, activeMessage);

            // Must run before HidePartition, because it sets the childVariable and
            // messageCollection flags that ShowConnection and BuildBitmap read during the descent.
            ReplaceTextFile(lineAvailable);

            HidePartition(lineAvailable, managerInitialized, this.managerInitialized, activeMessage);
        }

        /// <summary>
        /// Reports a violation only when both the parent entry and its child entry exist as
        /// AddinHelper nodes; a missing entry at either level adds nothing.
        /// </summary>
        private void EditSymbol(AddinHelper lineAvailable, String managerInitialized)
        {
            AddinHelper parent = lineAvailable[SelectionLoader.generatorCount] as AddinHelper;
            if (parent != null)
            {
                AddinHelper child = parent[SelectionLoader.lastMessage] as AddinHelper;
                if (child != null)
                {
                    lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(23125), IconConverterContextEditor.NavigateXmlFile(21967) + managerInitialized + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
            }
        }

        /// <summary>
        /// Reports a violation whenever the entry is present as an AddinHelper, so for this level
        /// its presence alone is the error.
        /// </summary>
        private void AttachNetwork(AddinHelper lineAvailable, String managerInitialized)
        {
            AddinHelper entry = lineAvailable[SelectionLoader.activeSyncObject] as AddinHelper;
            if (entry != null)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(23129), IconConverterContextEditor.NavigateXmlFile(22085) + managerInitialized + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
        }

        /// <summary>
        /// Runs two independent checks: whether one entry is present at all, and whether another
        /// entry's type text, read through CleanPackage with an empty default, satisfies
        /// CloneMenuItem.
        /// </summary>
        private void ReduceDialog(AddinHelper lineAvailable, String managerInitialized)
        {
            AddinHelper entry = lineAvailable[SelectionLoader.currentKeywords] as AddinHelper;
            if (entry != null)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(23133), IconConverterContextEditor.NavigateXmlFile(22180) + managerInitialized + IconConverterContextEditor.NavigateXmlFile(22064)));
            }

            AddinHelper nodeEntry = lineAvailable[SelectionLoader.nodeSet] as AddinHelper;
            if (nodeEntry != null)
            {
                String versionHeader = nodeEntry.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2131), "");
                if (CloneMenuItem(versionHeader))
                {
                    lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(23137), IconConverterContextEditor.NavigateXmlFile(22299) + managerInitialized + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
            }
        }

        private void JoinEmulator(AddinHelper lineAvailable, String managerInitialized)
        {
            // This check is inverted compared with its neighbours: the violation is recorded when
            // the entry is missing or is not a WindowType.
            WindowType value = lineAvailable[SelectionLoader.valuesHandle] as WindowType;
            if (value == null)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(23141), IconConverterContextEditor.NavigateXmlFile(22439) + managerInitialized + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
        }

        private void CopyLine(AddinHelper lineAvailable, String managerInitialized)
        {
            AddinHelper entry = lineAvailable[SelectionLoader.nodeCount] as AddinHelper;
            if (entry != null)
            {
                // The boolean is read with a default from SaveLine, so a missing key gives that
                // default, and a violation is recorded only when the result is true.
                Boolean managerTooltips = entry.SaveMemory(IconConverterContextEditor.NavigateXmlFile(22532), PaneManagerContextEditor.SaveLine(23145) != 0);
                if (managerTooltips)
                {
                    lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(23149), IconConverterContextEditor.NavigateXmlFile(22565) + managerInitialized + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
            }
        }

        /// <summary>
        /// Scans every item in the list whose type text matches a given value and turns flags on
        /// when an integer read from its options equals one of two SaveLine values; the flags are
        /// never turned off here, so one match anywhere sets a flag for the whole pass.
        /// </summary>
        private void ReplaceTextFile(AddinHelper lineAvailable)
        {
            SolutionList documentHandler = lineAvailable[SelectionLoader.lastHandler] as SolutionList;
            if (documentHandler != null)
            {
                // The start and step both come from SaveLine, and the loop runs while the index is
                // below the list's OpenQueue count.
                for (Int32 childVariable = PaneManagerContextEditor.SaveLine(23153); childVariable < documentHandler.OpenQueue; childVariable += PaneManagerContextEditor.SaveLine(23177))
                {
                    AddinHelper item = documentHandler[childVariable] as AddinHelper;
                    if (item != null)
                    {
                        String versionHeader = item.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2131), "");
                        if (versionHeader == IconConverterContextEditor.NavigateXmlFile(2155))
                        {
                            WindowType documentOptions = item[SelectionLoader.containerList] as WindowType;
                            if (documentOptions != null)
                            {
                                Int32 enumerator = documentOptions.AttachConnection(IconConverterContextEditor.NavigateXmlFile(22737), PaneManagerContextEditor.SaveLine(23157));
                                if (enumerator == PaneManagerContextEditor.SaveLine(23161))
                                {
                                    this.childVariable = PaneManagerContextEditor.SaveLine(23165) != 0;
                                }
                                if (enumerator == PaneManagerContextEditor.SaveLine(23169))
                                {
                                    this.messageCollection = PaneManagerContextEditor.SaveLine(23173) != 0;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Visits each item in the list under the root and passes its running number to
        /// DetachStore, where the number becomes part of every message path for that item.
        /// </summary>
        private void HidePartition(AddinHelper lineAvailable, Boolean managerInitialized, FileDesigner activeMessage, String lastPropStore)
        {
            AddinHelper entry = lineAvailable[SelectionLoader.windowHandle] as AddinHelper;
            if (entry != null)
            {
                // The counter starts at a SaveLine value and is advanced separately from the loop
                // index.
                Int32 number = PaneManagerContextEditor.SaveLine(23181);
                SolutionList items = entry[SelectionLoader.currentGenerator] as SolutionList;
                if (items != null)
                {
                    for (Int32 field = PaneManagerContextEditor.SaveLine(23185); field < items.OpenQueue; field += PaneManagerContextEditor.SaveLine(23193))
                    {
                        AddinHelper item = items[field] as AddinHelper;
                        if (item != null)
                        {
                            DetachStore(item, number, managerInitialized, activeMessage, lastPropStore);
                        }

                        // Advances even when the item is not an AddinHelper, so the number stays
                        // matched to the item's position and skipped items still use up a number.
                        number += PaneManagerContextEditor.SaveLine(23189);
                    }
                }
            }
        }

        /// <summary>
        /// Checks one numbered item in three steps: its listed entries through ProcessMenu, a
        /// separate check through PublishReference, and then its nested child tree through
        /// AddAssembly, using a path prefix built from a fixed text and the item number.
        /// </summary>
        private void DetachStore(AddinHelper lineAvailable, Int32 managerInitialized, Boolean activeMessage, FileDesigner lastPropStore, String childVariable)
        {
            ProcessMenu(lineAvailable, managerInitialized, activeMessage, lastPropStore, childVariable);

            PublishReference(lineAvailable, managerInitialized, childVariable);

            AddinHelper child = lineAvailable[SelectionLoader.previousKeywords] as AddinHelper;

            AddAssembly(child, IconConverterContextEditor.NavigateXmlFile(22742) + managerInitialized.ToString(), activeMessage, lastPropStore, childVariable);
        }

        private void ProcessMenu(AddinHelper lineAvailable, Int32 managerInitialized, Boolean activeMessage, FileDesigner lastPropStore, String childVariable)
        {
            // UncheckDirectory returns null when there is nothing to scan, and in that case the
            // item gets no entry checks.
            SolutionList items = lineAvailable.UncheckDirectory(IconConverterContextEditor.NavigateXmlFile(22937), null);
            if (items != null)
            {
                for (Int32 field = PaneManagerContextEditor.SaveLine(23249); field < items.OpenQueue; field += PaneManagerContextEditor.SaveLine(23253))
                {
                    AddinHelper item = items[field] as AddinHelper;
                    String versionHeader = item.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
                    // SelectMenuItem runs on every entry, and DisableAssistant adds further checks
                    // only for entries whose type text matches a given value.
                    SelectMenuItem(item, managerInitialized, field, activeMessage, lastPropStore, childVariable);
                    if (versionHeader == IconConverterContextEditor.NavigateXmlFile(14634))
                    {
                        DisableAssistant(item, managerInitialized, field, lastPropStore, childVariable);
                    }
                }
            }
        }

        /// <summary>
        /// Builds each message from the item number, the entry index and the level text, so a
        /// report points to one entry of one numbered item.
        /// </summary>
        private void DisableAssistant(AddinHelper lineAvailable, Int32 managerInitialized, Int32 activeMessage, FileDesigner lastPropStore, String childVariable)
        {
            AddinHelper entry = lineAvailable[SelectionLoader.namePosition] as AddinHelper;
            if (entry != null)
            {
                this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(23969), IconConverterContextEditor.NavigateXmlFile(22742) + managerInitialized.ToString() + IconConverterContextEditor.NavigateXmlFile(24753) + activeMessage.ToString() + IconConverterContextEditor.NavigateXmlFile(24792) + childVariable + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
            AddinHelper windowEntry = lineAvailable[SelectionLoader.lastWindow] as AddinHelper;
            // Records a violation when the window entry is missing or when its PublishBookmark
            // equals a SaveLine value, so both an absent entry and that one value are reported.
            if (windowEntry == null || windowEntry.PublishBookmark == PaneManagerContextEditor.SaveLine(24005))
            {
                this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24013), IconConverterContextEditor.NavigateXmlFile(22742) + managerInitialized.ToString() + IconConverterContextEditor.NavigateXmlFile(24753) + activeMessage.ToString() + IconConverterContextEditor.NavigateXmlFile(24865) + childVariable + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
            AddinHelper current = lineAvailable[SelectionLoader.urlSet] as AddinHelper;
            // Follows the urlSet links from node to node and reports each node in the chain that
            // has a keywords entry; the walk stops at the first link that is not an AddinHelper.
            while (current != null)
            {
                AddinHelper keywords = current[SelectionLoader.currentKeywords] as AddinHelper;
                if (keywords != null)
                {
                    this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24049), IconConverterContextEditor.NavigateXmlFile(22742) + managerInitialized.ToString() + IconConverterContextEditor.NavigateXmlFile(24753) + activeMessage.ToString() + IconConverterContextEditor.NavigateXmlFile(24956) + childVariable + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
                current = current[SelectionLoader.urlSet] as AddinHelper;
            }
        }

        /// <summary>
        /// Sends each of six optional child sections to its own checker; a missing section is
        /// skipped, and a null root ends the call at once, which is what lets recursive callers
        /// pass a child that may be absent.
        /// </summary>
        private void AddAssembly(AddinHelper lineAvailable, String managerInitialized, Boolean activeMessage, FileDesigner lastPropStore, String childVariable)
        {
            if (lineAvailable == null)
            {
                return;
            }

            AddinHelper values = lineAvailable[SelectionLoader.valuesCollection] as AddinHelper;
            if (values != null)
            {
                CopyMethod(values, managerInitialized, activeMessage, lastPropStore, childVariable);
            }
            AddinHelper options = lineAvailable[SelectionLoader.optionsInitialized] as AddinHelper;
            if (options != null)
            {
                ExitToolbar(options, managerInitialized, activeMessage, childVariable);
            }
            AddinHelper names = lineAvailable[SelectionLoader.namesDisposed] as AddinHelper;
            if (names != null)
            {
                FreeView(names, managerInitialized, lastPropStore, childVariable);
            }
            AddinHelper messages = lineAvailable[SelectionLoader.firstMessage] as AddinHelper;
            if (messages != null)
            {
                ShowConnection(messages, managerInitialized, childVariable);
            }
            AddinHelper versions = lineAvailable[SelectionLoader.versionHeader] as AddinHelper;
            if (versions != null)
            {
                SelectProcess(versions, managerInitialized, activeMessage, lastPropStore, childVariable);
            }
            AddinHelper propStore = lineAvailable[SelectionLoader.firstPropStore] as AddinHelper;
            if (propStore != null)
            {
                DetachVector(propStore, managerInitialized);
            }
        }

        /// <summary>
        /// Builds paths by joining the parent path, a separator text and each key; the type text of
        /// each value then picks which extra checks run.
        /// </summary>
        private void CopyMethod(AddinHelper lineAvailable, String managerInitialized, Boolean activeMessage, FileDesigner lastPropStore, String childVariable)
        {
            String[] keys = lineAvailable.PublishProcess;
            foreach (String childList in keys)
            {
                WindowType messageCollection = lineAvailable[childList] as WindowType;
                // Skips values that were handled before, which stops repeated work and stops
                // endless recursion when the tree refers back to a node already being checked.
                if (this.lineAvailable.ContainsKey(messageCollection))
                {
                    continue;
                }
                // The DisposeGroup check runs only at one level, so the same document can pass at
                // a different level.
                if (lastPropStore == FileDesigner.managerInitialized)
                {
                    DisposeGroup(messageCollection, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList, childVariable);
                }
                String versionHeader = messageCollection.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
                if (versionHeader == IconConverterContextEditor.NavigateXmlFile(14702))
                {
                    SaveAspect(messageCollection, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList, childVariable);
                }
                if (versionHeader == IconConverterContextEditor.NavigateXmlFile(21684))
                {
                    OrderComponent(messageCollection, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList, childVariable);
                }
                // This type text is reported on its own, with no further inspection of the value.
                if (versionHeader == IconConverterContextEditor.NavigateXmlFile(25055))
                {
                    this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24093), managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList + IconConverterContextEditor.NavigateXmlFile(25062) + childVariable + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
                // The node is marked as visited before the recursion below, so a reference back to
                // it from its own subtree is skipped instead of being checked again.
                this.lineAvailable[messageCollection] = PaneManagerContextEditor.SaveLine(24125) != 0;

                AddinHelper child = messageCollection[SelectionLoader.previousKeywords] as AddinHelper;
                if (child != null)
                {
                    // Recurses through AddAssembly with the same path prefix, so nested sections
                    // keep the parent's path rather than adding the key again.
                    AddAssembly(child, managerInitialized, activeMessage, lastPropStore, childVariable);
                }
            }
        }

        private void DisposeGroup(WindowType lineAvailable, String managerInitialized, String activeMessage)
        {
            // Uses the same text as both the default and the comparison value, so a missing key
            // counts as allowed and only a stored value different from it is reported.
            String termPositions = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(25189), IconConverterContextEditor.NavigateXmlFile(3441));
            if (termPositions != IconConverterContextEditor.NavigateXmlFile(3441))
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24133), managerInitialized + IconConverterContextEditor.NavigateXmlFile(25202) + activeMessage + IconConverterContextEditor.NavigateXmlFile(22064)));
            }

            AddinHelper wrapper = lineAvailable[SelectionLoader.previousWrapper] as AddinHelper;
            if (wrapper != null)
            {
                String versionHeader = wrapper.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2131), "");
                if (versionHeader == IconConverterContextEditor.NavigateXmlFile(25315))
                {
                    lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24137), managerInitialized + IconConverterContextEditor.NavigateXmlFile(25342) + activeMessage + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
            }
        }

        /// <summary>
        /// Each of the four entries, if present in any form, adds its own message, so one value can
        /// produce up to four messages.
        /// </summary>
        private void OrderComponent(WindowType lineAvailable, String managerInitialized, String activeMessage)
        {
            Object termPositions = lineAvailable[SelectionLoader.captionCollection];
            if (termPositions != null)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24165), managerInitialized + IconConverterContextEditor.NavigateXmlFile(26246) + activeMessage + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
            termPositions = lineAvailable[SelectionLoader.rootName];
            if (termPositions != null)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24169), managerInitialized + IconConverterContextEditor.NavigateXmlFile(26376) + activeMessage + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
            termPositions = lineAvailable[SelectionLoader.firstAddress];
            if (termPositions != null)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24173), managerInitialized + IconConverterContextEditor.NavigateXmlFile(26516) + activeMessage + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
            termPositions = lineAvailable[SelectionLoader.captionLength];
            if (termPositions != null)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24177), managerInitialized + IconConverterContextEditor.NavigateXmlFile(26643) + activeMessage + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
        }

        /// <summary>
        /// Passes each key's path to EditBuilder, which performs the log checks for that item.
        /// </summary>
        private void ExitToolbar(AddinHelper lineAvailable, String managerInitialized, Boolean activeMessage, String lastPropStore)
        {
            String[] keys = lineAvailable.PublishProcess;
            foreach (String lastMessage in keys)
            {
                AddinHelper item = lineAvailable[lastMessage] as AddinHelper;
                EditBuilder(item, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + lastMessage, activeMessage, lastPropStore);
            }
        }

        private void EditBuilder(AddinHelper lineAvailable, String managerInitialized, Boolean activeMessage, String lastPropStore)
        {
            // When the item has no log entry directly, the check falls back to the element of its
            // previousOptions list at a SaveLine index and looks for the log there.
            AddinHelper log = lineAvailable[SelectionLoader.log] as AddinHelper;
            if (log == null)
            {
                SolutionList options = lineAvailable[SelectionLoader.previousOptions] as SolutionList;
                if (options != null)
                {
                    lineAvailable = options[PaneManagerContextEditor.SaveLine(24189)] as AddinHelper;
                    if (lineAvailable != null)
                    {
                        log = lineAvailable[SelectionLoader.log] as AddinHelper;
                    }
                }
            }

            // A log missing from both places is itself a violation, and in that case the three
            // type-specific checks in the else branch do not run.
            if (log == null)
            {
                this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24193), managerInitialized + IconConverterContextEditor.NavigateXmlFile(26773) + lastPropStore + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
            else
            {
                // Each flag records only whether that log entry exists as a WindowType, not what
                // it contains.
                Boolean identityIndex = log[SelectionLoader.wrapperPosition] is WindowType;
                Boolean attachMenu = log[SelectionLoader.parentFilter] is WindowType;
                Boolean engine = log[SelectionLoader.currentSession] is WindowType;

                String ignoreFile = lineAvailable.CleanPackage(IconConverterContextEditor.NavigateXmlFile(1979), "");
                if (ignoreFile == IconConverterContextEditor.NavigateXmlFile(26903) && !engine && identityIndex == (PaneManagerContextEditor.SaveLine(24197) != 0))
                {
                    this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24205), managerInitialized + IconConverterContextEditor.NavigateXmlFile(26916) + lastPropStore + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
                // This rule applies to two type texts and also requires the recursion flag, so it
                // is only enforced when the pass was started with that flag set.
                if ((ignoreFile == IconConverterContextEditor.NavigateXmlFile(27015) || ignoreFile == IconConverterContextEditor.NavigateXmlFile(27034)) && attachMenu == (PaneManagerContextEditor.SaveLine(24209) != 0) && activeMessage)
                {
                    this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24217), managerInitialized + IconConverterContextEditor.NavigateXmlFile(27061) + lastPropStore + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
                if (ignoreFile == IconConverterContextEditor.NavigateXmlFile(27166) && engine == (PaneManagerContextEditor.SaveLine(24221) != 0))
                {
                    this.lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24229), managerInitialized + IconConverterContextEditor.NavigateXmlFile(27193) + lastPropStore + IconConverterContextEditor.NavigateXmlFile(22064)));
                }
            }
        }

        /// <summary>
        /// Checks each key's entry through RemoveGroup, passing the level as well as the level
        /// text.
        /// </summary>
        private void FreeView(AddinHelper lineAvailable, String managerInitialized, FileDesigner activeMessage, String lastPropStore)
        {
            String[] keys = lineAvailable.PublishProcess;
            foreach (String childList in keys)
            {
                AddinHelper lastMessage = lineAvailable[childList] as AddinHelper;
                RemoveGroup(lastMessage, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList, activeMessage, lastPropStore);
            }
        }

        private void ShowConnection(AddinHelper lineAvailable, String managerInitialized, String activeMessage)
        {
            // The third flag keeps its starting value because nothing in the loop changes it; only
            // the first two can be set by the list entries.
            Boolean engine = PaneManagerContextEditor.SaveLine(24337) != 0, maxFactor = PaneManagerContextEditor.SaveLine(24341) != 0, configuration = PaneManagerContextEditor.SaveLine(24345) != 0;
            String[] keys = lineAvailable.PublishProcess;
            foreach (String childList in keys)
            {
                SolutionList items = lineAvailable.UncheckDirectory(childList, null);
                if (items != null)
                {
                    // Reads the element at a SaveLine index as a DriveLoader, and its AddMethod
                    // text decides which other element is examined to set the first two flags.
                    DriveLoader getCount = items[PaneManagerContextEditor.SaveLine(24353)] as DriveLoader;
                    if (getCount != null)
                    {
                        if (getCount.AddMethod == IconConverterContextEditor.NavigateXmlFile(28679))
                        {
                            DriveLoader first = items[PaneManagerContextEditor.SaveLine(24357)] as DriveLoader;
                            if (first != null)
                            {
                                if (first.AddMethod == IconConverterContextEditor.NavigateXmlFile(21811))
                                {
                                    engine = PaneManagerContextEditor.SaveLine(24361) != 0;
                                }
                                if (first.AddMethod == IconConverterContextEditor.NavigateXmlFile(21832))
                                {
                                    maxFactor = PaneManagerContextEditor.SaveLine(24365) != 0;
                                }
                            }
                        }
                        if (getCount.AddMethod == IconConverterContextEditor.NavigateXmlFile(28702))
                        {
                            DriveLoader second = items[PaneManagerContextEditor.SaveLine(24369)] as DriveLoader;
                            if (second != null)
                            {
                                if (second.AddMethod == IconConverterContextEditor.NavigateXmlFile(21811))
                                {
                                    engine = PaneManagerContextEditor.SaveLine(24373) != 0;
                                }
                                if (second.AddMethod == IconConverterContextEditor.NavigateXmlFile(21832))
                                {
                                    maxFactor = PaneManagerContextEditor.SaveLine(24377) != 0;
                                }
                            }
                        }
                    }
                }
            }
            // Reports a violation when both flags end up true after all keys have been scanned, so
            // the two settings may come from different keys.
            if (engine && maxFactor)
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24385), managerInitialized + IconConverterContextEditor.NavigateXmlFile(28719) + activeMessage + IconConverterContextEditor.NavigateXmlFile(22064)));
            }
            // Combines this node's flags with the flags ReplaceTextFile set for the whole
            // document; unlike most messages, this one does not include the level text.
            if ((configuration || engine) && childVariable == (PaneManagerContextEditor.SaveLine(24389) != 0))
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24397), managerInitialized + IconConverterContextEditor.NavigateXmlFile(28879)));
            }
            if ((configuration || maxFactor) && messageCollection == (PaneManagerContextEditor.SaveLine(24401) != 0))
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24409), managerInitialized + IconConverterContextEditor.NavigateXmlFile(29079)));
            }
        }

        /// <summary>
        /// Turns each key into a lookup value through SelectionLoader.CheckClient and reads an
        /// integer state from the item; one state continues the recursive walk with an added path
        /// suffix, and another state checks names and properties instead.
        /// </summary>
        private void SelectProcess(AddinHelper lineAvailable, String managerInitialized, Boolean activeMessage, FileDesigner lastPropStore, String childVariable)
        {
            String[] keys = lineAvailable.PublishProcess;
            foreach (String childList in keys)
            {
                DriveLoader enumerator = SelectionLoader.CheckClient(childList);
                AddinHelper item = lineAvailable[enumerator] as AddinHelper;
                Int32 state = item.AttachConnection(IconConverterContextEditor.NavigateXmlFile(29283), PaneManagerContextEditor.SaveLine(24417));
                if (state == PaneManagerContextEditor.SaveLine(24421))
                {
                    AddinHelper child = item[SelectionLoader.previousKeywords] as AddinHelper;
                    if (child != null)
                    {
                        // Recurses back into AddAssembly, so this section can lead into nested
                        // sections at any depth; the visited set in CopyMethod stops repeated
                        // visits through those sections.
                        AddAssembly(child, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList + IconConverterContextEditor.NavigateXmlFile(29308), activeMessage, lastPropStore, childVariable);
                    }
                }
                else if (state == PaneManagerContextEditor.SaveLine(24425))
                {
                    AddinHelper names = item[SelectionLoader.namesDisposed] as AddinHelper;
                    if (names != null)
                    {
                        RemoveGroup(names, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList, lastPropStore, childVariable);
                    }
                    AddinHelper propStore = item[SelectionLoader.firstPropStore] as AddinHelper;
                    if (propStore != null)
                    {
                        BuildBitmap(propStore, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList);
                    }
                }
            }
        }

        /// <summary>
        /// Sends every key's entry to BuildBitmap with a path extended by the separator text and
        /// the key.
        /// </summary>
        private void DetachVector(AddinHelper lineAvailable, String managerInitialized)
        {
            String[] keys = lineAvailable.PublishProcess;
            foreach (String childList in keys)
            {
                AddinHelper item = lineAvailable[childList] as AddinHelper;
                BuildBitmap(item, managerInitialized + IconConverterContextEditor.NavigateXmlFile(1317) + childList);
            }
        }

        /// <summary>
        /// Reads one value text and compares it with the document-wide flags: one text triggers
        /// both rules when its flag is set, while each of the two other texts triggers only its own
        /// rule.
        /// </summary>
        private void BuildBitmap(AddinHelper lineAvailable, String managerInitialized)
        {
            String value = lineAvailable.CleanPackage(SelectionLoader.firstMessage, "");
            if ((value == IconConverterContextEditor.NavigateXmlFile(21788) || value == IconConverterContextEditor.NavigateXmlFile(21811)) && childVariable == (PaneManagerContextEditor.SaveLine(24441) != 0))
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24449), managerInitialized + IconConverterContextEditor.NavigateXmlFile(29343)));
            }
            if ((value == IconConverterContextEditor.NavigateXmlFile(21788) || value == IconConverterContextEditor.NavigateXmlFile(21832)) && messageCollection == (PaneManagerContextEditor.SaveLine(24453) != 0))
            {
                lastPropStore.Add(new DockingPaneContext((ServerStream)PaneManagerContextEditor.SaveLine(24461), managerInitialized + IconConverterContextEditor.NavigateXmlFile(29547)));
            }
        }
    }
}
