/*
 * Keeps a tree of AddinHelper storage objects rooted at lastPropStore, a PackageStream of sessions
 * looked up by string key or by index, and the editor's partitions
 * (childVariable.NavigateAssembly), and keeps the three in step. CopyLine grafts a session's
 * hierarchy into the tree and ReplaceTextFile prunes it again, walking the urlSet entry as the
 * parent link and the currentGenerator entry as the child collection. HidePartition rebuilds the
 * session list from the tree and attaches each session item to a partition. ProcessMenu reads XML
 * in one of three layouts, chosen by XmlFileProvider, and applies it to the sessions and
 * partitions that exist at that moment; AddAssembly writes them out. The root object is shared
 * through the config entry under SelectionLoader.nodeCount, so DetachStore must write a
 * replacement root back there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using MivaFen.Core.Xml;
using XmlDocument = MivaFen.Core.Xml.XmlDocument;
using XmlNode = MivaFen.Core.Xml.XmlNode;
namespace MivaFen.Inspector
{
    public partial class DatabaseAttribute
    {
        /// <summary>
        /// Storage container is root container.
        /// </summary>
        bool lineAvailable;

        /// <summary>
        /// Key-value data store.
        /// </summary>
        Dictionary<string, Object> managerInitialized;

        /// <summary>
        /// Collection of object messages.
        /// </summary>
        ActivityOptions activeMessage;

        /// <summary>
        /// Root container.
        /// </summary>
        AddinHelper lastPropStore;

        /// <summary>
        /// Container reader.
        /// </summary>
        ContextConverter childVariable;

        /// <summary>
        /// Storage file reader.
        /// </summary>
        PackageStream messageCollection;

        /// <summary>
        /// Storage file merger.
        /// </summary>
        ToolbarContext activeManager;

        /// <summary>
        /// Initializes a new instance of the DatabaseAttribute class.
        /// </summary>
        internal DatabaseAttribute(ContextConverter editor, AddinHelper config)
        {
            childVariable = editor;
            // Reuses a root that is already stored in the config, so every instance built on the
            // same config works on one shared tree.
            lastPropStore = config[SelectionLoader.nodeCount] as AddinHelper;

            // A missing entry, or one that is not an AddinHelper, gives null here; the root is
            // then built fresh and stored back so later readers of the config find it.
            if (lastPropStore == null)
            {
                lastPropStore = new AspectStack();
                // Every other method expects the root to carry a SolutionList under
                // pathInitialized, and they cast it without a null check, so the new root has to
                // be seeded with an empty one.
                lastPropStore[SelectionLoader.pathInitialized] = new SolutionList();
                config[SelectionLoader.nodeCount] = lastPropStore;
            }

            // The session list and the merger both receive this instance, so they are created only
            // after the root is settled.
            messageCollection = new PackageStream(this);
            activeManager = new ToolbarContext(this);
            managerInitialized = new Dictionary<string, object>();
            activeMessage = new ActivityOptions();
        }

        /// <summary>
        /// Gets or sets container update behavior.
        /// </summary>
        internal bool EditConfig
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }

        /// <summary>
        /// Gets storage container settings.
        /// </summary>
        internal Dictionary<string, Object> RemoveProcess
        {
            get
            {
                return managerInitialized;
            }
            set
            {
                managerInitialized = value;
            }
        }

        /// <summary>
        /// Gets editor context information.
        /// </summary>
        public ActivityOptions DisposeMethod
        {
            get
            {
                return activeMessage;
            }
            set
            {
                // A null value is rejected, so the getter never hands out null after construction.
                if (value == null)
                {
                    throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(186051));
                }

                activeMessage=value;
            }
        }

        /// <summary>
        /// Gets or sets root container.
        /// </summary>
        public AddinHelper ExitAssistant
        {
            get
            {
                return lastPropStore;
            }
            internal set
            {
                lastPropStore=value;
            }
        }

        /// <summary>
        /// Gets container editor.
        /// </summary>
        internal ContextConverter EditSymbol
        {
            get
            {
                return childVariable;
            }
        }

        /// <summary>
        /// Gets container reader.
        /// </summary>
        public PackageStream AttachNetwork
        {
            get
            {
                return messageCollection;
            }
        }

        /// <summary>
        /// Gets container merger.
        /// </summary>
        public ToolbarContext ReduceDialog
        {
            get
            {
                return activeManager;
            }
        }

        /// <summary>
        /// Gets or sets container cleaning.
        /// </summary>
        public bool JoinEmulator
        {
            get
            {
                // SaveMemory takes the stored value under windowCollection with a fallback flag,
                // so the getter still answers when nothing has been stored yet.
                return lastPropStore.SaveMemory(SelectionLoader.windowCollection, PaneManagerContextEditor.SaveLine(1637036) != 0);
            }
            set
            {
                // The flag is wrapped in a StubResolver before storage, the form the getter reads
                // back through SaveMemory.
                lastPropStore[SelectionLoader.windowCollection] = new StubResolver(value);
            }
        }

        /// <summary>
        /// Sets a session to page.
        /// </summary>
        internal void CopyLine(NodeProvider sessions, string cacheSessionID)
        {
            // The session id already has a node in the session list, so the new node is merged
            // into the existing one rather than added as a second entry.
            if (messageCollection[cacheSessionID] != null)
            {
                //this mean that here is DataItems with data range identical to existing one
                //we have to replace existing one with new, but preserve child items from existing
                NodeProvider existingNode = messageCollection[cacheSessionID];
                existingNode.FreeActivator(); //remove all visual controls associated
                sessions.FreeActivator(); //remove all visual controls associated with new node because they will be replaced
                // Child items move from the new node to the existing node. The loop bounds and the
                // step come from PaneManagerContextEditor.SaveLine.
                for (int r= PaneManagerContextEditor.SaveLine(1637040); r< sessions.QuoteComponent.Count; r += PaneManagerContextEditor.SaveLine(1637044)) //move child items
                {
                    // The parent link is cleared before the move so that freeing the new node does
                    // not take the item with it, as the inline note says.
                    sessions.QuoteComponent[r].RegisterMenuItem = null; //cleanup parent so not removed soon
                    existingNode.QuoteComponent.Add(sessions.QuoteComponent[r]); //set new parent
                }
            }
            else
            {
                //item not exists or position changed
                AddinHelper storageObject = null;
                // With no matching session, the node's path is looked up in the tree starting from
                // the root's top-level collection.
                SolutionList currentContainer = lastPropStore[SelectionLoader.pathInitialized] as SolutionList;

                // CloneMenuItem gives the chain of storage objects from the outermost level down
                // to this session. Entry j is matched against level j of the tree.
                List<AddinHelper> navigationHierarchy = sessions.CloneMenuItem;

                // The walk runs only when AttachBitmap on the first chain entry returns the value
                // given by SaveLine; otherwise the tree is left as it is.
                if (currentContainer.AttachBitmap(navigationHierarchy[PaneManagerContextEditor.SaveLine(1637048)]) == PaneManagerContextEditor.SaveLine(1637052))
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1637056); j < navigationHierarchy.Count; j += PaneManagerContextEditor.SaveLine(1637088))
                    {
                        bool found = PaneManagerContextEditor.SaveLine(1637060) != 0;
                        // Objects are matched by the key CleanPackage reads under
                        // NavigateXmlFile(30349), with "" when it is absent. Two unnamed objects
                        // therefore match each other.
                        string search = navigationHierarchy[j].CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");

                        for (int i = PaneManagerContextEditor.SaveLine(1637064); i < currentContainer.OpenQueue; i += PaneManagerContextEditor.SaveLine(1637072))
                        {
                            AddinHelper eachObject = currentContainer[i] as AddinHelper;
                            if (eachObject != null)
                            {
                                string eachObjectKey = eachObject.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
                                if (eachObjectKey == search)
                                {
                                    found = PaneManagerContextEditor.SaveLine(1637068) != 0;
                                    storageObject = eachObject;
                                    // After a match, the search goes down into the matched
                                    // object's child collection, so the next chain entry is
                                    // compared one level deeper.
                                    currentContainer = storageObject[SelectionLoader.currentGenerator] as SolutionList;
                                    break;
                                }
                            }
                        }

                        if (found)
                        {
                            // The chain matched all the way to its last entry. The object already
                            // exists, so only its new children are moved across into the existing
                            // object's child collection.
                            if ((j + PaneManagerContextEditor.SaveLine(1637076)) == navigationHierarchy.Count)
                            {
                                AddinHelper parentStorageObject = PluginList.OrderPartition(storageObject);
                                AddinHelper parentStorageObject2 = PluginList.OrderPartition(navigationHierarchy[j]);
                                SolutionList parentCollection = storageObject[SelectionLoader.currentGenerator] as SolutionList;
                                SolutionList parentCollection2 = navigationHierarchy[j][SelectionLoader.currentGenerator] as SolutionList;
                                for (int h = PaneManagerContextEditor.SaveLine(1637080); h < parentCollection2.OpenQueue; h += PaneManagerContextEditor.SaveLine(1637084))
                                {
                                    AddinHelper objectToMove = parentCollection2[h] as AddinHelper;
                                    parentCollection.ExtractOutline(objectToMove);
                                    // Each moved child gets the existing object as its parent, so
                                    // ReplaceTextFile can later walk back up from it.
                                    objectToMove[SelectionLoader.urlSet] = storageObject;
                                }
                            }
                            else
                            {
                                // The matched object has no child collection, so deeper chain
                                // entries have nowhere to go and the walk stops.
                                if (currentContainer == null) break;
                            }
                        }
                        else
                        {
                            // The first chain entry with no match is hung under the deepest object
                            // matched so far, or gets a null parent when nothing matched. Its own
                            // subtree comes with it, so the walk ends here.
                            if (storageObject != null)
                            {
                                navigationHierarchy[j][SelectionLoader.urlSet] = storageObject;
                            }
                            else
                            {
                                navigationHierarchy[j][SelectionLoader.urlSet] = null;
                            }
                            currentContainer.ExtractOutline(navigationHierarchy[j]);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a session from file.
        /// </summary>
        internal void ReplaceTextFile(NodeProvider sessions)
        {
            //remove from channel only
            AddinHelper storageObject = sessions.DetachVector;
            // Starts at the session's storage object and climbs through the parent links stored
            // under urlSet.
            AddinHelper parentStorageObject = storageObject[SelectionLoader.urlSet] as AddinHelper;
            while (parentStorageObject != null)
            {
                SolutionList parentCollection = parentStorageObject[SelectionLoader.currentGenerator] as SolutionList;
                if (parentCollection != null)
                {
                    // The parent link is cleared before the object is handed to QuoteWindow on the
                    // parent's child collection, so the object no longer points at a container it
                    // was taken out of.
                    storageObject[SelectionLoader.urlSet] = null;
                    parentCollection.QuoteWindow(storageObject);
                    // The parent still holds more entries than the SaveLine threshold. It stays in
                    // place, and storageObject is set to null so the root cleanup below is
                    // skipped.
                    if (parentCollection.OpenQueue > PaneManagerContextEditor.SaveLine(1637092))
                    {
                        storageObject = null; //parent container still need this container, so let it be
                        break;
                    }
                    else
                    {
                        // Otherwise the parent has emptied out, so the climb goes on and the
                        // parent itself is detached from its own parent.
                        storageObject = parentStorageObject;
                        parentStorageObject = storageObject[SelectionLoader.urlSet] as AddinHelper;
                    }
                }
                else
                {
                    // A parent with no child collection ends the climb while storageObject is
                    // still set, so that object goes to the root cleanup below.
                    break;
                }
            }

            // Reached when the climb passed the top of the tree or broke out above. The remaining
            // object is then detached from the root's top-level collection.
            if (storageObject != null)
            {
                SolutionList currentContainer = ExitAssistant[SelectionLoader.pathInitialized] as SolutionList;
                currentContainer.QuoteWindow(storageObject);
            }
        }

        /// <summary>
        /// Hides a partition based on its grouping property.
        /// </summary>
        internal void HidePartition()
        {
            if (lastPropStore == null)
            {
                return;
            }

            // The session list is rebuilt from scratch, so sessions held before this call are
            // dropped first.
            messageCollection.Clear();

            SolutionList currentContainer = lastPropStore[SelectionLoader.pathInitialized] as SolutionList;

            // Walks from the last entry to the first because TestSelection removes entries. Going
            // backwards keeps the indices still to be visited valid.
            for(int i =currentContainer.OpenQueue- PaneManagerContextEditor.SaveLine(1637096); i >= PaneManagerContextEditor.SaveLine(1637108); i -= PaneManagerContextEditor.SaveLine(1637104)) //start from end and move to begin of collection
            {
                AddinHelper eachChild = currentContainer[i] as AddinHelper;
                if (eachChild != null)
                {
                    // Top-level objects are given the root as their parent, so ReplaceTextFile's
                    // upward climb ends at the root.
                    eachChild[SelectionLoader.urlSet] = lastPropStore;
                    eachChild.FreeActivator = PaneManagerContextEditor.SaveLine(1637100) != 0; //re-export
                }
                else
                {
                    currentContainer.TestSelection(i);
                }
            }

            // PluginList.AttachDrive fills the cleared session list from the tree rooted at
            // currentContainer.
            PluginList.AttachDrive(currentContainer, messageCollection, PaneManagerContextEditor.SaveLine(1637116) != 0);

            for (int i = PaneManagerContextEditor.SaveLine(1637120); i < messageCollection.Count; i+= PaneManagerContextEditor.SaveLine(1637184))
            {
                NodeProvider eachSession = messageCollection[i];

                // Each rebuilt session is pointed back at this instance.
                eachSession.LoadReference = this;

                for (int t = PaneManagerContextEditor.SaveLine(1637124); t < eachSession.QuoteComponent.Count; t += PaneManagerContextEditor.SaveLine(1637180))
                {
                    int foundContainerIndex = PaneManagerContextEditor.SaveLine(1637128);
                    // Each partition in turn is tested as the owner of session item t.
                    // foundContainerIndex stays at its starting value until one accepts the item.
                    for (int k = PaneManagerContextEditor.SaveLine(1637132); k < childVariable.NavigateAssembly.Count; k += PaneManagerContextEditor.SaveLine(1637168))
                    {
                        AddinHelper storageObject = childVariable.NavigateAssembly[k].ClearResource;

                        SolutionList curContainer = storageObject[SelectionLoader.timerPosition] as SolutionList;

                        // A partition may hold a NodeTable instead of a SolutionList under
                        // timerPosition. In that case ViewVector.AddStub turns it into a
                        // collection so it can be searched the same way.
                        if (curContainer == null)
                        {
                            NodeTable theObject = storageObject[SelectionLoader.timerPosition] as NodeTable;
                            if (theObject != null)
                            {
                                curContainer = childVariable.ChangeDomain.ViewVector.AddStub(theObject, childVariable.ChangeDomain.ViewVector.SelectIcon, PaneManagerContextEditor.SaveLine(1637136) != 0, "") as SolutionList;
                            }
                        }

                        if (curContainer != null)
                        {
                            // When AttachBitmap does not return the SaveLine value, the partition
                            // counts as containing the item's storage directly.
                            if (curContainer.AttachBitmap(eachSession.QuoteComponent[t].BatchBuildQueue) != PaneManagerContextEditor.SaveLine(1637140))
                            {
                                foundContainerIndex = k;
                            }
                            else
                            {
                                // Otherwise the item is matched by identity: an AspectStack
                                // belongs to a partition whose collection holds a NodeTable with a
                                // SaveComponent equal to the stack's SelectMenu.
                                AspectStack curStorage = eachSession.QuoteComponent[t].BatchBuildQueue as AspectStack;

                                if (curStorage != null)
                                {
                                    NodeTable curObject = null;
                                    for (int j = PaneManagerContextEditor.SaveLine(1637148); j < curContainer.OpenQueue; j += PaneManagerContextEditor.SaveLine(1637156))
                                    {
                                        curObject = curContainer[j] as NodeTable;
                                        if (curObject != null && curObject.SaveComponent == curStorage.SelectMenu)
                                        {
                                            foundContainerIndex = k;
                                        }
                                    }
                                }
                            }
                            // Once the index has moved off its compared value, the partition
                            // search stops, so the first accepting partition wins.
                            if (foundContainerIndex != PaneManagerContextEditor.SaveLine(1637160)) break;
                        }
                    }

                    // Only an index at or above the SaveLine lower bound is used. An item no
                    // partition accepted keeps its starting value and is skipped.
                    if (foundContainerIndex >= PaneManagerContextEditor.SaveLine(1637172))
                    {
                        // The session is registered with the owning partition's configuration, and
                        // the item records that partition, so both sides refer to each other.
                        childVariable.NavigateAssembly[foundContainerIndex].UnregisterTreeNode.EditConfig(eachSession); //add to config property
                        eachSession.QuoteComponent[t].FormatPartition = childVariable.NavigateAssembly[foundContainerIndex];
                    }
                }
            }

            currentContainer = lastPropStore[SelectionLoader.pathInitialized] as SolutionList;
            Dictionary<AddinHelper, bool> matchTable = new Dictionary<AddinHelper, bool>();
            // One random number is drawn per rebuild and passed unchanged through the whole
            // PublishReference walk, so every object in one pass receives the same value.
            Random rndLocal = new Random();
            PublishReference(currentContainer, PaneManagerContextEditor.SaveLine(1637188) != 0, matchTable, rndLocal.Next());
        }

        /// <summary>
        /// Removes all partitions from previously					hided partitions.
        /// </summary>
        internal void DetachStore()
        {
            // Drops all sessions and gives this instance a fresh root that holds only an empty
            // top-level collection.
            messageCollection.Clear();
            lastPropStore = new AspectStack();
            lastPropStore[SelectionLoader.pathInitialized] = new SolutionList();
            // The new root is written back under nodeCount in the editor's shared store, so a
            // later DatabaseAttribute built from that store picks up the emptied tree.
            childVariable.ChangeDomain.BuildBitmap[SelectionLoader.nodeCount] = lastPropStore;
        }

        /// <summary>
        /// Walks the tree depth-first and sets FreeActivator on every object to
        /// notContainerContainers. matchTable records visited objects, so an object reachable
        /// twice, or a cycle, is handled only once.
        /// </summary>
        internal void PublishReference(SolutionList currentContainer,bool notContainerContainers,Dictionary<AddinHelper,bool> matchTable,int rndInvariant)
        {
            for (int i = PaneManagerContextEditor.SaveLine(1637192); i < currentContainer.OpenQueue; i += PaneManagerContextEditor.SaveLine(1637208))
            {
                AddinHelper eachObject = currentContainer[i] as AddinHelper;
                // Objects already in matchTable are skipped, and non-AddinHelper entries are
                // ignored.
                if (eachObject != null && matchTable.ContainsKey(eachObject) == false)
                {
                    eachObject.FreeActivator = notContainerContainers;
                    // The object is marked before its children are visited, which stops a cycle
                    // through the child collection from recursing forever.
                    matchTable[eachObject] = PaneManagerContextEditor.SaveLine(1637204) != 0;
                    SolutionList childContainer = eachObject[SelectionLoader.currentGenerator] as SolutionList;
                    if (childContainer != null)
                    {
                        PublishReference(childContainer, notContainerContainers, matchTable, rndInvariant);
                    }
                    // An object's lastWindow entry, and that entry's parentSyncObject, also
                    // receive the flag and the shared rndInvariant through ExtractTemplate.
                    AddinHelper primaryObject = eachObject[SelectionLoader.lastWindow] as AddinHelper;
                    if (primaryObject != null)
                    {
                        primaryObject.ExtractTemplate(notContainerContainers, rndInvariant);
                        AddinHelper secondaryObject = primaryObject[SelectionLoader.parentSyncObject] as AddinHelper;
                        if (secondaryObject != null)
                        {
                            secondaryObject.FreeActivator = notContainerContainers;
                            secondaryObject.ExtractTemplate(notContainerContainers, rndInvariant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes a file applying data provided.
        /// </summary>
        public void ProcessMenu(string filePath, XmlFileProvider mode)
        {
            // Path-based and stream-based calls both default to the form data section only.
            ProcessMenu(filePath, mode, NetworkHelper.lineAvailable);
        }

        /// <summary>
        /// Processes a file applying data provided.
        /// </summary>
        public void ProcessMenu(string filePath, XmlFileProvider mode, NetworkHelper context)
        {
            FileStream fileStream = null;
            try
            {
                // Opened read-only with FileShare.Read, so other readers may hold the file open at
                // the same time while writers are shut out.
                fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                ProcessMenu(fileStream, mode,context);
            }
            catch
            {
                throw;
            }
            finally
            {
                // The stream is closed even when parsing throws, and the exception still reaches
                // the caller.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Processes a file applying data provided.
        /// </summary>
        public void ProcessMenu(Stream fileStream, XmlFileProvider mode)
        {
            ProcessMenu(fileStream, mode, NetworkHelper.lineAvailable);
        }

        /// <summary>
        /// Processes a file applying data provided.
        /// </summary>
        public void ProcessMenu(Stream fileStream, XmlFileProvider mode, NetworkHelper context)
        {
            // The mode selects the parser. Each branch tests for one exact value, and a mode
            // matching none of them reads nothing.
            if (mode == XmlFileProvider.lineAvailable)
            {
                ClientOptions documentXml = ClientOptions.DisposeMethod(fileStream);
                ProcessMenu(documentXml,context);
            }

            if (mode == XmlFileProvider.managerInitialized)
            {
                TemplateInfo templateDocumentXml = TemplateInfo.ExitAssistant(fileStream);
                ProcessMenu(templateDocumentXml, context);
            }
            // The third layout is not turned into a document object; SelectMenuItem reads the XML
            // tree directly.
            if (mode == XmlFileProvider.activeMessage)
            {
                SelectMenuItem(fileStream);
            }
        }

        internal void ProcessMenu(ClientOptions documentXml, NetworkHelper context)
        {
            // context is a flag set. Session data and partition paths are applied independently,
            // so either bit can be given alone.
            if ((context & NetworkHelper.lineAvailable) == NetworkHelper.lineAvailable)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1637252); i < documentXml.AttachDrive.Count; i += PaneManagerContextEditor.SaveLine(1637256))
                {
                    MenuAttribute ssess = documentXml.AttachDrive[i];

                    // Entries whose key has no session in the current list are ignored, so
                    // HidePartition must have run for the loaded data to apply.
                    NodeProvider session = messageCollection[ssess.ExitAssistant];

                    if (session != null)
                    {
                        // A failure in one session's update is swallowed so the remaining entries
                        // are still applied.
                        try
                        {
                            //change of session base property
                            session.DisposeGroup(ssess);
                        }
                        catch
                        {
                        }
                    }
                }
            }

            if ((context & NetworkHelper.managerInitialized) == NetworkHelper.managerInitialized)
            {
                //apply range to partition
                for (int i = PaneManagerContextEditor.SaveLine(1637268); i < documentXml.ToggleDatabase.Count; i += PaneManagerContextEditor.SaveLine(1637284))
                {
                    SymbolStack path = documentXml.ToggleDatabase[i];
                    // The path carries the index of its partition under containerInitialized. The
                    // SaveLine value is returned when the entry is absent.
                    int pathHashInt = path.BatchBuildQueue.AttachConnection(SelectionLoader.containerInitialized, PaneManagerContextEditor.SaveLine(1637272));
                    // Out-of-range indices are dropped. For example, with three partitions a
                    // stored index of 5 fails the upper bound and the path is discarded.
                    if (pathHashInt >= PaneManagerContextEditor.SaveLine(1637276) && pathHashInt < childVariable.NavigateAssembly.Count)
                    {
                        // The index entry is removed before the path joins its partition.
                        // SaveAspect writes the partition index again through ExtractBitmap.
                        path.BatchBuildQueue[SelectionLoader.containerInitialized] = null;
                        childVariable.NavigateAssembly[pathHashInt].CloseSolution.Add(path);
                    }
                }
            }
        }

        internal void ProcessMenu(TemplateInfo templateDocumentXml, NetworkHelper context)
        {
            if ((context & NetworkHelper.lineAvailable) == NetworkHelper.lineAvailable)
            {
                // In the template layout the session data comes as a ViewEditor list. A document
                // without it skips this part.
                ViewEditor dataListsXml = templateDocumentXml.EditConfig;
                if (dataListsXml != null)
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1637296); i < dataListsXml.Count; i += PaneManagerContextEditor.SaveLine(1637300))
                    {
                        // Sessions are found by each entry's ReplaceComponent key, and, as above,
                        // a failing update is swallowed.
                        NodeProvider eachSession = messageCollection[dataListsXml[i].ReplaceComponent];
                        if (eachSession != null)
                        {
                            try
                            {
                                eachSession.SaveAspect(dataListsXml[i]);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            if ((context & NetworkHelper.managerInitialized) == NetworkHelper.managerInitialized)
            {
                List<XmlNode> pathStorage = templateDocumentXml.RemoveProcess;

                if (pathStorage != null)
                {
                    // One XmlNameCache is shared across all path nodes of the document while they
                    // are turned into SymbolStack paths.
                    XmlNameCache names = new XmlNameCache();

                    for (int i = PaneManagerContextEditor.SaveLine(1637312); i < pathStorage.Count; i += PaneManagerContextEditor.SaveLine(1637328))
                    {
                        // The same index check and hand-off to a partition as the other layout
                        // follows, only the paths come from raw XML nodes here.
                        SymbolStack path = SymbolStack.ClearQueue(pathStorage[i], names);

                        int pathHashInt = path.BatchBuildQueue.AttachConnection(SelectionLoader.containerInitialized, PaneManagerContextEditor.SaveLine(1637316));
                        if (pathHashInt >= PaneManagerContextEditor.SaveLine(1637320) && pathHashInt < childVariable.NavigateAssembly.Count)
                        {
                            path.BatchBuildQueue[SelectionLoader.containerInitialized] = null;
                            childVariable.NavigateAssembly[pathHashInt].CloseSolution.Add(path);
                        }
                    }
                }
            }
        }

        private void SelectMenuItem(Stream fileStream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileStream);
            // The root element must carry the name that ExitToolbar writes as its root
            // (NavigateXmlFile(186082)); any other document is rejected with ArgumentException.
            if (document.Root.Name.Value != IconConverterContextEditor.NavigateXmlFile(186082))
            {
                throw new ArgumentException(IconConverterContextEditor.NavigateXmlFile(186095));
            }

            DisableAssistant(document.Root.ChildNodes);
        }

        /// <summary>
        /// Rebuilds each element's tree path and hands the values found under it to the session
        /// with that key. Elements without value children are descended into.
        /// </summary>
        private void DisableAssistant(List<XmlNode> nodes)
        {
            // Elements whose name was replaced on writing carry their real key in this attribute,
            // so the path uses it instead of the element name.
            XmlName containerKeyAttribute = new XmlName(IconConverterContextEditor.NavigateXmlFile(186170));

            for (int i = PaneManagerContextEditor.SaveLine(1637332); i < nodes.Count; i += PaneManagerContextEditor.SaveLine(1637380))
            {
                bool exportFragment = PaneManagerContextEditor.SaveLine(1637336) != 0;
                string objPath = nodes[i].Content;
                // By default the element's own text is the only value.
                string[] specialLeafSession = new string[] { objPath }; //start to find final containers
                // Child elements named NavigateXmlFile(14715), the value element name
                // OrderComponent and EditBuilder write, become the value list instead, and
                // exportFragment switches to the SaveLine setting.
                if (nodes[i].ChildNodes.Count > PaneManagerContextEditor.SaveLine(1637348))
                {
                    List<string> nodesList = new List<string>();
                    for (int j = PaneManagerContextEditor.SaveLine(1637352); j < nodes[i].ChildNodes.Count; j += PaneManagerContextEditor.SaveLine(1637356))
                    {
                        if (nodes[i].ChildNodes[j].Name.LocalName == IconConverterContextEditor.NavigateXmlFile(14715))
                        {
                            nodesList.Add(nodes[i].ChildNodes[j].Content);
                        }
                    }
                    if (nodesList.Count > PaneManagerContextEditor.SaveLine(1637360))
                    {
                        specialLeafSession = nodesList.ToArray();
                        exportFragment = PaneManagerContextEditor.SaveLine(1637364) != 0;
                    }
                }
                XmlNode curNode = nodes[i].ParentNode;
                // When exportFragment is set, the element's own local name ends the path;
                // otherwise the path is made of its ancestors alone.
                string newPath = exportFragment ? nodes[i].Name.LocalName : "";
                // Climbs to the document root, prefixing one ancestor key per level. The separator
                // is added only once the path is non-empty, so no path starts with a separator.
                while (curNode.Name.Value != IconConverterContextEditor.NavigateXmlFile(186082))
                {
                    if (newPath.Length > PaneManagerContextEditor.SaveLine(1637368))
                    {
                        newPath = IconConverterContextEditor.NavigateXmlFile(20506) + newPath;
                    }

                    if (curNode.Attributes.ContainsKey(containerKeyAttribute))
                    {
                        newPath = curNode.Attributes[containerKeyAttribute] + newPath;
                    }
                    else
                    {
                        newPath = curNode.Name.Value + newPath;
                    }

                    curNode = curNode.ParentNode;
                }

                // Elements whose path has no session are skipped, and a failing FreeView call is
                // swallowed so later elements are still read.
                NodeProvider session = messageCollection[newPath];
                if (session != null)
                {
                    try
                    {
                        session.FreeView(specialLeafSession);
                    }
                    catch
                    {
                    }
                }

                // Only elements with exportFragment cleared are descended into, so value elements
                // already taken as a list are not read a second time as paths.
                if (nodes[i].ChildNodes != null && exportFragment == false)
                {
                    DisableAssistant(nodes[i].ChildNodes);
                }
            }
        }

        /// <summary>
        /// Adds additional storage file to container.
        /// </summary>
        public void AddAssembly(string filePath, XmlFileProvider mode, string color)
        {
            AddAssembly(filePath, mode, color, NetworkHelper.lineAvailable);
        }

        /// <summary>
        /// Adds additional storage file to container.
        /// </summary>
        public void AddAssembly(string filePath, XmlFileProvider mode, string color, NetworkHelper context)
        {
            FileStream fileStream = null;
            try
            {
                // FileMode.Create replaces an existing file, and FileShare.None keeps other
                // handles off the file until the write is done.
                fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None);
                AddAssembly(fileStream, mode, color, context);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Adds additional storage file to container.
        /// </summary>
        public void AddAssembly(Stream fileStream, XmlFileProvider mode, string color)
        {
            AddAssembly(fileStream, mode, color, NetworkHelper.lineAvailable);
        }

        /// <summary>
        /// Adds additional storage file to container.
        /// </summary>
        public void AddAssembly(Stream fileStream, XmlFileProvider mode, string color, NetworkHelper context)
        {
            // The same mode values as in ProcessMenu pick the output layout. The color string goes
            // only to the first two layouts.
            if (mode == XmlFileProvider.lineAvailable)
            {
                CopyMethod(fileStream, color,context);
            }

            if (mode == XmlFileProvider.managerInitialized)
            {
                SaveAspect(fileStream, color,context);
            }
            if (mode == XmlFileProvider.activeMessage)
            {
                // The plain-tree layout writes only the storage tree and ignores the color and
                // context arguments.
                ExitToolbar(fileStream);
            }
        }

        /// <summary>
        /// Disposes group and all storage containers.
        /// </summary>
        private void DisposeGroup(SolutionList currentContainer, AddinHelper storageObject)
        {
            OptionsConverter objectGroup =storageObject[SelectionLoader.previousTimer];
            // An object without previousTimer is skipped together with its whole subtree, since
            // the recursion goes only through copied parents.
            if (objectGroup != null)
            {
                AddinHelper objectGroupStorageObject = new AddinHelper();
                objectGroupStorageObject[SelectionLoader.previousTimer] = objectGroup;
                SolutionList parentCollection = storageObject[SelectionLoader.currentGenerator] as SolutionList;

                if (parentCollection != null)
                {
                    SolutionList parentObjectGroupCollection = new SolutionList();
                    objectGroupStorageObject[SelectionLoader.currentGenerator] = parentObjectGroupCollection;
                    // Children are copied into a new collection owned by the copy, so the source
                    // tree is left unchanged.
                    for (int i = PaneManagerContextEditor.SaveLine(1637496); i < parentCollection.OpenQueue; i += PaneManagerContextEditor.SaveLine(1637500))
                    {
                        AddinHelper parentObject = parentCollection[i] as AddinHelper;
                        DisposeGroup(parentObjectGroupCollection, parentObject);
                    }
                }

                if (storageObject[SelectionLoader.parentVariable] != null)
                {
                    objectGroupStorageObject[SelectionLoader.parentVariable] = storageObject[SelectionLoader.parentVariable];
                }

                currentContainer.ExtractOutline(objectGroupStorageObject);
            }
        }

        private void SaveAspect(Stream fileStream, string name, NetworkHelper context)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // The output is UTF-8. The writer is flushed at the end but not closed, so the caller
            // owns the stream; the path overload closes it.
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(fileStream, settings);
            writer.WriteStartDocument();
            // Writes the root element in its namespace, then a child element holding the color
            // string passed in as name.
            writer.WriteStartElement("", IconConverterContextEditor.NavigateXmlFile(186265), IconConverterContextEditor.NavigateXmlFile(186274));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(186325), IconConverterContextEditor.NavigateXmlFile(186274));
            writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(21785));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(186336), name);
            writer.WriteEndElement();
            writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(186345));
            // Two settings values are taken from the editor through AssistantEditor.AttachDrive.
            // Substring with start a and length Length − b drops a characters at the front and b −
            // a at the end, and throws for a string shorter than b.
            string gridLineColor = AssistantEditor.AttachDrive( childVariable.ClearResource,PaneManagerContextEditor.SaveLine(1637504),PaneManagerContextEditor.SaveLine(1637508));
            gridLineColor = gridLineColor.Substring(PaneManagerContextEditor.SaveLine(1637512), gridLineColor.Length- PaneManagerContextEditor.SaveLine(1637516));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(186352), gridLineColor);
            string privateSettings = AssistantEditor.AttachDrive( childVariable.ClearResource,PaneManagerContextEditor.SaveLine(1637520),PaneManagerContextEditor.SaveLine(1637524));
            privateSettings = privateSettings.Substring(PaneManagerContextEditor.SaveLine(1637528), privateSettings.Length- PaneManagerContextEditor.SaveLine(1637532));
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(186369), privateSettings);
            writer.WriteEndElement();
            // Session data is written only when its bit is set in context, as the top-level
            // objects of the tree with OrderComponent.
            if ((context & NetworkHelper.lineAvailable) == NetworkHelper.lineAvailable)
            {
                writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(186082));
                SolutionList collection = lastPropStore[SelectionLoader.pathInitialized] as SolutionList;
                if (collection != null)
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1637544); i < collection.OpenQueue; i += PaneManagerContextEditor.SaveLine(1637548))
                    {
                        AddinHelper storageObject = collection[i] as AddinHelper;
                        OrderComponent(writer, storageObject);
                    }
                }
                writer.WriteEndElement();
            }
            // Partition paths are written partition by partition, and each path gets its partition
            // index j, the index ProcessMenu reads back to place it.
            if ((context & NetworkHelper.managerInitialized) == NetworkHelper.managerInitialized)
            {
                writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(186386));
                for (int j = PaneManagerContextEditor.SaveLine(1637560); j < childVariable.NavigateAssembly.Count; j += PaneManagerContextEditor.SaveLine(1637572))
                {
                    PaneInvoker eachPartition = childVariable.NavigateAssembly[j];
                    for (int i = PaneManagerContextEditor.SaveLine(1637564); i < eachPartition.CloseSolution.Count; i += PaneManagerContextEditor.SaveLine(1637568))
                    {
                        SymbolStack path = eachPartition.CloseSolution[i];
                        path.ExtractBitmap(writer, j);
                    }
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Flushing pushes the buffered XML into the stream. Without it the document could be
            // cut short, because the writer itself is never closed.
            writer.Flush();
        }

        /// <summary>
        /// Writes one element per storage object, with its key as an attribute, then its children
        /// in order, then its values.
        /// </summary>
        private void OrderComponent(XmlWriter writer, AddinHelper storageObject)
        {
            // The key and the single value are both read with CleanPackage, with "" when missing.
            string name = storageObject.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
            string val = storageObject.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49149), "");
            SolutionList valCollection = storageObject[SelectionLoader.parentVariable] as SolutionList;
            SolutionList currentContainer = storageObject[SelectionLoader.currentGenerator] as SolutionList;

            // Objects with no key and no children are left out, together with any values they
            // hold.
            if (name != "" || currentContainer != null)
            {
                writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(186399));
                writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(49862), name);
                if (currentContainer != null)
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1637580); i < currentContainer.OpenQueue; i += PaneManagerContextEditor.SaveLine(1637584))
                    {
                        AddinHelper parentObject = currentContainer[i] as AddinHelper;
                        OrderComponent(writer, parentObject);
                    }
                }

                // A value collection takes precedence. Each entry becomes its own value element
                // through ToString, and the single value is then not written.
                if (valCollection != null)
                {
                    for (int k = PaneManagerContextEditor.SaveLine(1637588); k < valCollection.OpenQueue; k += PaneManagerContextEditor.SaveLine(1637592))
                    {
                        writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(14715));
                        writer.WriteString(valCollection[k].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (val != "")
                {
                    writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(14715));
                    // A single value that starts with the NavigateXmlFile(1671) prefix loses its
                    // leading characters and is passed through VectorAttribute.ToggleDatabase
                    // before it is written.
                    if (val.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
                    {
                        val = val.Substring(PaneManagerContextEditor.SaveLine(1637596));
                        val = VectorAttribute.ToggleDatabase(val);
                    }
                    writer.WriteString(val);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }

        private void ExitToolbar(Stream fileStream)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(fileStream, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(186082));
            // Writes the plain-tree layout: the root element SelectMenuItem checks for, then each
            // top-level object through EditBuilder.
            writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(186265), IconConverterContextEditor.NavigateXmlFile(186410), IconConverterContextEditor.NavigateXmlFile(186469));
            SolutionList collection = lastPropStore[SelectionLoader.pathInitialized] as SolutionList;
            if (collection != null)
            {
                for (int i = PaneManagerContextEditor.SaveLine(1637600); i < collection.OpenQueue; i += PaneManagerContextEditor.SaveLine(1637604))
                {
                    AddinHelper storageObject = collection[i] as AddinHelper;
                    EditBuilder(writer, storageObject);
                }
            }
            writer.WriteEndElement();
            writer.Flush();
        }

        /// <summary>
        /// Writes a storage object as an element named after its key, with children nested and
        /// values as content. Objects with an empty key are skipped, children included.
        /// </summary>
        private void EditBuilder(XmlWriter writer, AddinHelper storageObject)
        {
            string name = storageObject.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");
            string val = storageObject.CleanPackage(IconConverterContextEditor.NavigateXmlFile(49149), "");
            SolutionList valCollection = storageObject[SelectionLoader.parentVariable] as SolutionList;
            SolutionList currentContainer = storageObject[SelectionLoader.currentGenerator] as SolutionList;

            if (name != "")
            {
                // FreeView yields the element name to use. Returning the key unchanged means the
                // key itself is the element name.
                string name2 = FreeView(name);
                if (name2 != name)
                {
                    // When FreeView returns "", a fixed element name is used. The real key is kept
                    // in a namespaced attribute either way, so a reader can recover it.
                    if (name2 == "")
                    {
                        writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(186399));
                        writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(186352), IconConverterContextEditor.NavigateXmlFile(186469), name);
                    }
                    else
                    {
                        writer.WriteStartElement(name2);
                        writer.WriteAttributeString(IconConverterContextEditor.NavigateXmlFile(186352), IconConverterContextEditor.NavigateXmlFile(186469), name);
                    }
                }
                else
                {
                    writer.WriteStartElement(name);
                }

                if (currentContainer != null)
                {
                    for (int i = PaneManagerContextEditor.SaveLine(1637608); i < currentContainer.OpenQueue; i += PaneManagerContextEditor.SaveLine(1637612))
                    {
                        AddinHelper parentObject = currentContainer[i] as AddinHelper;
                        EditBuilder(writer, parentObject);
                    }
                }

                // A value collection is written as repeated value elements. A single value is
                // written as the element's own text, which SelectMenuItem reads as the default
                // value.
                if (valCollection != null)
                {
                    for (int j = PaneManagerContextEditor.SaveLine(1637616); j < valCollection.OpenQueue; j += PaneManagerContextEditor.SaveLine(1637620))
                    {
                        writer.WriteStartElement(IconConverterContextEditor.NavigateXmlFile(14715));
                        writer.WriteString(valCollection[j].ToString());
                        writer.WriteEndElement();
                    }
                }
                else if (val != "")
                {
                    // The same prefix handling as in OrderComponent applies before the text is
                    // written.
                    if (val.StartsWith(IconConverterContextEditor.NavigateXmlFile(1671)))
                    {
                        val = val.Substring(PaneManagerContextEditor.SaveLine(1637624));
                        val = VectorAttribute.ToggleDatabase(val);
                    }
                    writer.WriteString(val);
                }

                writer.WriteEndElement();
            }
        }
    
        /// <summary>
        /// Removes all partitions from storage file.
        /// </summary>
        public void RemoveGroup()
        {
            // The SaveLine flag is passed to every partition's FindIcon, and then the tree and the
            // session list are reset.
            bool clearSessions = PaneManagerContextEditor.SaveLine(1637644) != 0;

            for (int i = PaneManagerContextEditor.SaveLine(1637648); i < childVariable.NavigateAssembly.Count; i += PaneManagerContextEditor.SaveLine(1637652))
            {
                childVariable.NavigateAssembly[i].FindIcon(clearSessions);
            }

            // Resetting comes last so the partitions are cleared while the old sessions still
            // exist.
            DetachStore();
        }
    
        /// <summary>
        /// Updates node.
        /// </summary>
        public void ShowConnection(NodeProvider session)
        {
            // Without a parameter object, null is passed on to every item.
            ShowConnection(session, null);
        }

        /// <summary>
        /// Updates node.
        /// </summary>
        public void ShowConnection(NodeProvider sessions, StreamService selectParameters)
        {
            // Items are visited from the last to the first. If a call drops its own item from
            // QuoteComponent, the ones still to be visited keep their positions.
            for (int i = sessions.QuoteComponent.Count- PaneManagerContextEditor.SaveLine(1637656); i >= PaneManagerContextEditor.SaveLine(1637664); i-=PaneManagerContextEditor.SaveLine(1637660))
            {
                sessions.QuoteComponent[i].UncheckDirectory(selectParameters);
            }
        }
    }
}
