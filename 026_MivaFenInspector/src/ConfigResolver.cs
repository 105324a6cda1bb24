/*
 * Reads a file of numbered objects from a stream and loads them on demand. It locates a header
 * signature, follows the chain of cross-reference sections to build xrefEntries (one DeviceLoader
 * per object number), and keeps each section's trailer dictionary. Objects are then loaded lazily
 * through AddStub, which caches each parsed object in its entry's EditConfig. The usual order is
 * TestOutline (or FindIcon, which rebuilds the entries by scanning tokens), then ProcessMenu or
 * EditView to set catalog, then DisposeGroup to set the page-tree root and pageCount, and only
 * then the page methods such as AddMethod, OrderComponent, ResolveNetwork and ViewVector, which
 * all read catalog and pageCount. securityHandler is passed to every AddStub call, so it must be
 * chosen before objects are loaded. All reads share one scratch buffer and one parser over the
 * same stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
    public partial class ConfigResolver
    {
        #region Private Members

        /// <summary>
        /// Wrapper over the input stream; every Seek and Read in this class goes through it and
        /// parser reads from it too, so any method that seeks leaves the position changed for
        /// whatever reads next.
        /// </summary>
        private WindowSite stream;
        /// <summary>
        /// Parser bound to stream in the constructor; DetachStore also hands it the current handler
        /// through AttachDrive.
        /// </summary>
        private ToolbarDesigner parser;
        /// <summary>
        /// Handler passed to every AddStub call; DetachStore, PublishReference and TestOutline
        /// replace it, each first with a fresh OutlineProvider.
        /// </summary>
        private QueueDictionary securityHandler;
        /// <summary>
        /// Eight bytes following the signature found by ExitImage, turned into a string by
        /// TreeNodeQueue; stays null when the signature is absent.
        /// </summary>
        private string version;
        /// <summary>
        /// Offset returned by AddAspect in TestOutline; a value of zero or below stops TestOutline
        /// before any section is read.
        /// </summary>
        private long xrefOffset;
        /// <summary>
        /// Set the first time TestSelection meets a section start of either kind, so usesXrefStream
        /// records the kind of the first section met and later sections never change it.
        /// </summary>
        private bool xrefKindKnown;
        private bool usesXrefStream;
        /// <summary>
        /// Trailer dictionaries: QuoteWindow and AttachBitmap append, FindIcon inserts at the
        /// front; methods reading document-level keys use trailers[0].
        /// </summary>
        private List<AddinHelper> trailers;
        /// <summary>
        /// Root dictionary, set by ProcessMenu or EditView; most page and resource methods index it
        /// directly, so one of those must run first.
        /// </summary>
        private CommandSite catalog;
        private AddinHelper menuRoot;
        private AddinHelper assistantRoot;
        private AspectStack documentInfo;
        /// <summary>
        /// Indexed by object number; each slot holds a position, a length, a type char ('n', 'f',
        /// 'A', or 'I' from BatchBuildNetwork) and the cached parsed object in EditConfig. Slots
        /// stay null for numbers no section lists.
        /// </summary>
        private DeviceLoader[] xrefEntries;
        /// <summary>
        /// Page dictionaries collected by SaveAspect and OrderComponent in tree order; ViewVector
        /// uses it as a cache before falling back to AddMethod.
        /// </summary>
        private List<AspectStack> pages;
        /// <summary>
        /// DetachForm values of the pages reached by OrderComponent and ExitToolbar, in visit
        /// order; SavePage searches it.
        /// </summary>
        private List<long> pageNumbers;
        /// <summary>
        /// Page count read by DisposeGroup; AddMethod, ResolveNetwork and ClearResource reject
        /// indexes outside 0 to pageCount - 1, so until DisposeGroup or the ExtractTemplate setter
        /// runs, every index is rejected.
        /// </summary>
        private int pageCount;

        /// <summary>
        /// Shared scratch space for tokens and parsed data; every reader here writes into it, so
        /// its contents hold only until the next read.
        /// </summary>
        private byte[] buffer = new byte[20000];

        #endregion

        #region Lifetime

        /// <summary>
        /// The stream is not read here; xrefEntries stays null until TestOutline or FindIcon sizes
        /// it, so one of them must run before any object can be loaded.
        /// </summary>
        internal ConfigResolver(Stream config)
        {
            stream = new WindowSite(config);
            parser = new ToolbarDesigner(stream);
            // Trailers, pages and page numbers start empty and are only ever filled by the reading
            // methods.
            trailers = new List<AddinHelper>();
            pages = new List<AspectStack>();
            pageNumbers = new List<long>();
        }
        #endregion

        /// <summary>
        /// Builds securityHandler from the first trailer's val1 entry and the first ccml15 element,
        /// and gives the same handler to the parser.
        /// </summary>
        internal void DetachStore(string action)
        {
            // At least one section must already have been read, since val1 is taken from
            // trailers[0].
            if (0 == trailers.Count)
                throw new PathDictionary("No selected device!");

            AddinHelper addin = null;
            // Reset first so the val1 object itself is loaded through a fresh OutlineProvider and
            // not through a handler built earlier.
            securityHandler = new OutlineProvider();
            // val1 may be stored as a reference, which is loaded here, or as an inline dictionary
            // used as it is.
            NodeTable pending = trailers[0]["val1"] as NodeTable;
            if(null != pending)
            {
                addin = AddStub(pending, securityHandler, true, "") as AddinHelper;
            }
            else
            {
                addin = trailers[0]["val1"] as AddinHelper;
            }

            if (null != addin)
            {
                SaveEmulator(addin, false, false);

                byte[] createInfo = null;
                // Only the first element of the ccml15 list is used; with a missing or empty list
                // createInfo stays null and is passed on as null.
                SolutionList headers = trailers[0]["ccml15"] as SolutionList;
                if (null != headers && 0 < headers.OpenQueue)
                {
                    createInfo = (headers[0] as BuilderResolver).FindProcess;
                }

                securityHandler = MemoryType.ViewPane(addin, createInfo, action);
                // After this, objects the parser reads directly use the same handler as those
                // loaded through AddStub.
                parser.AttachDrive = securityHandler;
            }
        }

        /// <summary>
        /// Same val1 and ccml15 lookup as DetachStore, but the handler comes from
        /// MemoryType.ListControl and the result is a check on two of its five outputs, chosen by
        /// format.
        /// </summary>
        internal bool PublishReference(string actionee, int format)
        {
            bool addActionRet = false;
            securityHandler = new OutlineProvider();
            // Here val1 is only handled when stored as a reference; an inline dictionary leaves
            // the result false.
            NodeTable action = trailers[0]["val1"] as NodeTable;
            if (null != action)
            {
                AspectStack encryption = AddStub(action, securityHandler, true, "") as AspectStack;
                if (null != encryption)
                {
                    SaveEmulator(encryption, false, false);
                    byte[] createInfo = null;
                    SolutionList headers = trailers[0]["ccml15"] as SolutionList;
                    if (null != headers && 0 < headers.OpenQueue)
                    {
                        createInfo = (headers[0] as BuilderResolver).FindProcess;
                    }

                    byte[] data1;
                    byte[] data2;
                    byte[] data3;
                    byte[] data4;
                    byte[] data5;
                    securityHandler = MemoryType.ListControl(encryption, createInfo, actionee, out data1, out data2, out data3, out data4, out data5);

                    // Only formats 24 and 32 are checked; any other format returns false, though
                    // securityHandler has already been replaced by then.
                    switch (format)
                    {
                        case 24:
                            addActionRet = (securityHandler as MemoryType).BatchBuildNetwork(data1, data2);
                            break;
                        case 32:
                            addActionRet = (securityHandler as MemoryType).AddStub(data1, data2);
                            break;
                    }
                }
            }

            return addActionRet;
        }

        /// <summary>
        /// Loads the root object named in trailers[0] and makes it the catalog; throws when the
        /// reference is missing or doesn't load as an AspectStack.
        /// </summary>
        internal void ProcessMenu()
        {
            NodeTable request = trailers[0][SelectionLoader.currentTimer] as NodeTable;
            if (null == request)
                throw new PathDictionary("No selected device!");

            AspectStack root = AddStub(request, securityHandler, true, "") as AspectStack;
            if (null == root)
                throw new PathDictionary("No selected device!");

            // SelectMenu and DetachForm of the new catalog both take root.SelectMenu, the root's
            // object number.
            catalog = new CommandSite(root);
            catalog.SelectMenu = root.SelectMenu;
            catalog.DetachForm = root.SelectMenu;
            catalog.ResolveXmlFile = root.ResolveXmlFile;
            // Storing the catalog in the root's own entry means later AddStub calls for that
            // number return this CommandSite instead of the plain dictionary; root.SelectMenu must
            // be a valid index into xrefEntries.
            xrefEntries[(int)root.SelectMenu].EditConfig = catalog;
        }

        /// <summary>
        /// Resolves catalog, then activeSyncObject, then outputLength, then the three lists under
        /// parentLock, idDisposed and nextFont, writing each loaded object back over its reference
        /// so later lookups skip AddStub.
        /// </summary>
        internal void SelectMenuItem()
        {
            // menuRoot is kept in the field but not written back into catalog, so a second call
            // loads it again, this time from the entry cache.
            menuRoot = catalog[SelectionLoader.activeSyncObject] as AddinHelper;
            if (null == menuRoot)
            {
                NodeTable node = catalog[SelectionLoader.activeSyncObject] as NodeTable;
                if (null != node)
                {
                    menuRoot = AddStub(node, securityHandler, true, "") as AddinHelper;
                }
            }

            if (null != menuRoot)
            {
                AddinHelper item = menuRoot[SelectionLoader.outputLength] as AddinHelper;
                if (null == item)
                {
                    NodeTable node = menuRoot[SelectionLoader.outputLength] as NodeTable;
                    if (null != node)
                    {
                        item = AddStub(node, securityHandler, true, "") as AddinHelper;
                        if (null != item)
                            menuRoot[SelectionLoader.outputLength] = item;
                    }
                }

                if (null != item)
                {
                    // Each of the three lists follows the same step: use it if already loaded,
                    // else load its reference and store the result in place.
                    SolutionList marks = item[SelectionLoader.parentLock] as SolutionList;
                    if (null == marks)
                    {
                        NodeTable node = item[SelectionLoader.parentLock] as NodeTable;
                        if (null != node)
                        {
                            marks = AddStub(node, securityHandler, true, "") as SolutionList;
                            if (null != marks)
                                item[SelectionLoader.parentLock] = marks;
                        }
                    }

                    SolutionList fonts = item[SelectionLoader.idDisposed] as SolutionList;
                    if (null == fonts)
                    {
                        NodeTable node = item[SelectionLoader.idDisposed] as NodeTable;
                        if (null != node)
                        {
                            fonts = AddStub(node, securityHandler, true, "") as SolutionList;
                            if (null != fonts)
                                item[SelectionLoader.idDisposed] = fonts;
                        }
                    }

                    SolutionList colorSpaces = item[SelectionLoader.nextFont] as SolutionList;
                    if (null == colorSpaces)
                    {
                        NodeTable node = item[SelectionLoader.nextFont] as NodeTable;
                        if (null != node)
                        {
                            colorSpaces = AddStub(node, securityHandler, true, "") as SolutionList;
                            if (null != colorSpaces)
                                item[SelectionLoader.nextFont] = colorSpaces;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same resolve-and-cache steps along catalog, nodeCount, previousWindow and
        /// optionsInitialized, ending with SaveEmulator on the last one found.
        /// </summary>
        internal void DisableAssistant()
        {
            assistantRoot = catalog[SelectionLoader.nodeCount] as AddinHelper;
            if (null == assistantRoot)
            {
                NodeTable node = catalog[SelectionLoader.nodeCount] as NodeTable;
                if (null != node)
                {
                    assistantRoot = AddStub(node, securityHandler, true, "") as AddinHelper;
                }
            }

            if (null != assistantRoot)
            {
                AddinHelper entry = assistantRoot[SelectionLoader.previousWindow] as AddinHelper;
                if (null == entry)
                {
                    NodeTable node = assistantRoot[SelectionLoader.previousWindow] as NodeTable;
                    if (null != node)
                    {
                        entry = AddStub(node, securityHandler, true, "") as AddinHelper;
                        if (null != entry)
                            assistantRoot[SelectionLoader.previousWindow] = entry;
                    }
                }

                if (null != entry)
                {
                    AddinHelper options = entry[SelectionLoader.optionsInitialized] as AddinHelper;
                    if (null == options)
                    {
                        NodeTable node = entry[SelectionLoader.optionsInitialized] as NodeTable;
                        if (null != node)
                        {
                            options = AddStub(node, securityHandler, true, "") as AddinHelper;
                            if (null != options)
                                entry[SelectionLoader.optionsInitialized] = options;
                        }
                    }

                    if (null != options)
                    {
                        SaveEmulator(options, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// documentInfo keeps its previous value when trailers[0] has no reference under
        /// wrapperInstance or it doesn't load as an AspectStack.
        /// </summary>
        internal void AddAssembly()
        {
            NodeTable info = trailers[0][SelectionLoader.wrapperInstance] as NodeTable;
            if (null != info)
            {
                documentInfo = AddStub(info, securityHandler, true, "") as AspectStack;
            }
        }

        /// <summary>
        /// Walks the page tree twice: SaveAspect loads child lists, then pages is cleared so only
        /// the collection built by OrderComponent remains.
        /// </summary>
        internal void CopyMethod()
        {
            AddinHelper pagesRoot = catalog[SelectionLoader.windowHandle] as AddinHelper;

            SaveAspect(pagesRoot);

            pages.Clear();

            OrderComponent(pagesRoot);
        }

        /// <summary>
        /// Loads the page-tree root, stores it in catalog as an AspectStack, loads its
        /// generatorPosition value, and sets pageCount from its ClS5f4 entry.
        /// </summary>
        internal AddinHelper DisposeGroup()
        {
            // The entry must still be a reference here; after DisposeGroup has stored the loaded
            // tree in its place, a second call throws.
            NodeTable pending = catalog[SelectionLoader.windowHandle] as NodeTable;
            if (null == pending)
                throw new PathDictionary("No selected device!");
            AspectStack mark = null;
            OptionsConverter markCfg = AddStub(pending, securityHandler, true, "");
            if (null == markCfg || !(markCfg is AddinHelper))
                throw new PathDictionary("The config is not json/xml!");

            // A plain dictionary (ShowServer equal to lastPropStore) is wrapped in a new
            // AspectStack that takes its object number from the reference; any other kind is taken
            // by cast.
            if (ProcessDesigner.lastPropStore == markCfg.ShowServer)
            {
                mark = new AspectStack(markCfg as AddinHelper);
                mark.SelectMenu = pending.SaveComponent;
                mark.DetachForm = pending.SaveComponent;
            }
            else
            {
                mark = markCfg as AspectStack;
            }

            catalog[SelectionLoader.windowHandle] = mark;

            // A value held as a reference (ShowServer equal to lineAvailable) is loaded and
            // written back over the reference.
            if (null != mark[SelectionLoader.generatorPosition] && ProcessDesigner.lineAvailable == mark[SelectionLoader.generatorPosition].ShowServer)
            {
                OptionsConverter countValue = AddStub(mark[SelectionLoader.generatorPosition] as NodeTable, securityHandler, true, "");
                mark[SelectionLoader.generatorPosition] = countValue;
            }

            // A missing ClS5f4 entry gives 0, after which every page index is rejected.
            pageCount = mark.AttachConnection("ClS5f4", 0);

            return mark;
        }

        /// <summary>
        /// Recursive walk that loads each node's child list under currentGenerator and, where the
        /// list length matches the node's ClS5f4 count, appends its dictionaries to pages.
        /// </summary>
        private void SaveAspect(AddinHelper node)
        {
            // The marker key is set on entry and removed on exit; finding it means the node is
            // already on the current path, which ends the walk on a cycle in the parent and child
            // links.
            if (null != node["EKl0xN"])
                return;
            node["EKl0xN"] = (OptionsConverter)WindowTree.PublishNode;

            SolutionList kids = node[SelectionLoader.currentGenerator] as SolutionList;
            if (null == kids)
            {
                NodeTable reference = node[SelectionLoader.currentGenerator] as NodeTable;
                if (null != reference)
                {
                    kids = AddStub(reference, securityHandler, true, "") as SolutionList;
                }
            }

            int count = node.AttachConnection("ClS5f4", 0);

            if (null != kids)
            {
                // When length and count differ, children are loaded and walked but not added at
                // this level; when they agree, children are taken as pages with no recursion.
                // Example: count 3 with three children adds all three; count 10 with three
                // children walks each one.
                if (kids.OpenQueue != count)
                {
                    for (int i = 0; i < kids.OpenQueue; ++i)
                    {
                        NodeTable kid = kids[i] as NodeTable;
                        if (null != kid)
                        {
                            AddinHelper addin = AddStub(kid, securityHandler, true, "") as AddinHelper;
                            if (null != addin)
                            {
                                kids[i] = addin;
                                SaveAspect(addin);
                            }
                        }
                    }
                    kids.FreeActivator = false;
                }
                else
                {
                    for (int i = 0; i < kids.OpenQueue; ++i)
                    {
                        AddinHelper addin = kids[i] as AddinHelper;
                        if (null != addin)
                        {
                            AspectStack asTab = addin as AspectStack;
                            // A dictionary that isn't already an AspectStack is wrapped, and the
                            // wrapper, not the original, goes into pages.
                            if (null == asTab)
                                asTab = new AspectStack(addin);

                            pages.Add(asTab);
                        }
                    }
                }
            }

            node.QuoteWindow("EKl0xN");
            node.FreeActivator = false;
        }

        /// <summary>
        /// Recursive walk that loads children, drops unloadable ones while fixing ancestor counts,
        /// and for each leaf (a node with no child list) adds an AspectStack to pages and its
        /// DetachForm to pageNumbers.
        /// </summary>
        internal void OrderComponent(AddinHelper node)
        {
            // Same marker guard as in SaveAspect.
            if (null != node["EKl0xN"])
                return;

            bool bModified = false;

            node["EKl0xN"] = (OptionsConverter)WindowTree.PublishNode;
            SolutionList kids = node[SelectionLoader.currentGenerator] as SolutionList;
            if (null == kids)
            {
                NodeTable reference = node[SelectionLoader.currentGenerator] as NodeTable;
                if (null != reference)
                {
                    kids = AddStub(reference, securityHandler, true, "") as SolutionList;
                }
            }

            // The parent link is loaded here so the count adjustment below can climb through it.
            NodeTable parentReference = node[SelectionLoader.urlSet] as NodeTable;
            if (null != parentReference)
                node[SelectionLoader.urlSet] = AddStub(parentReference, securityHandler, true, "");

            if (null != kids)
            {
                for (int i = 0; i < kids.OpenQueue; ++i)
                {
                    AddinHelper addin = kids[i] as AddinHelper;
                    if (null == addin)
                    {
                        NodeTable kid = kids[i] as NodeTable;
                        if (null != kid)
                        {
                            addin = AddStub(kid, securityHandler, true, "") as AddinHelper;
                        }
                    }
                    if (null != addin)
                    {
                        // The loaded dictionary replaces the reference in the list so later walks
                        // find it directly.
                        kids[i] = addin;
                        OrderComponent(addin);
                    }
                    else
                    {
                        // A child that can't be loaded is removed from the list, and i is
                        // decremented so the element that moved into slot i is visited next.
                        kids.TestSelection(i);
                        --i;

                        // Climbs from this node through every loaded or loadable parent, lowering
                        // each positive generatorPosition by one. Example: parent 5 and
                        // grandparent 12 become 4 and 11 after one removal; a count of 0 stays 0.
                        for (AddinHelper root = node, next = node; root != null; root = next)
                        {
                            int nPosition = root.AttachConnection(SelectionLoader.generatorPosition, 0);
                            if (0 < nPosition)
                            {
                                nPosition -= 1;
                                root[SelectionLoader.generatorPosition] = (OptionsConverter)new Component(nPosition);
                            }

                            next = root[SelectionLoader.urlSet] as AddinHelper;
                            if (null == next)
                            {
                                NodeTable parent = root[SelectionLoader.urlSet] as NodeTable;
                                if (null != parent)
                                    next = AddStub(parent, securityHandler, true, "") as AddinHelper;
                            }
                        }
                    }
                }
                kids.FreeActivator = false;
            }
            else
            {
                AspectStack asTab = node as AspectStack;
                // A leaf that isn't yet an AspectStack gets a wrapper; if its parent is already a
                // page object, the wrapper replaces the original in the parent's child list so
                // both refer to one object.
                if (null == asTab)
                {
                    asTab = new AspectStack(node);

                    AspectStack parentPage = asTab[SelectionLoader.urlSet] as AspectStack;
                    if(null != parentPage)
                    {
                        SolutionList headers = parentPage[SelectionLoader.currentGenerator] as SolutionList;
                        if(null != headers)
                        {
                            // AttachBitmap finds the original node in the parent's list; a
                            // negative index means not found and nothing is replaced.
                            int index = headers.AttachBitmap(node);

                            if (0 <= index)
                            {
                                headers[index] = asTab;
                                // The marker key is removed from the wrapper just as it is removed
                                // from the node at the end.
                                asTab.QuoteWindow("EKl0xN");
                                bModified = true;
                            }
                        }
                    }
                }

                pages.Add(asTab);
                // The page number is collected alongside the page, so pageNumbers stays in the
                // same visit order as pages for leaves.
                if (null != asTab)
                    pageNumbers.Add(asTab.DetachForm);
            }

            node.QuoteWindow("EKl0xN");
            // FreeActivator is left true only when a parent's list was changed here.
            node.FreeActivator = bModified;
        }

        /// <summary>
        /// Starts ExitToolbar at the page-tree root stored in catalog.
        /// </summary>
        internal void ExitToolbar()
        {
            AddinHelper pagesRoot = catalog[SelectionLoader.windowHandle] as AddinHelper;

            ExitToolbar(pagesRoot);
        }
        /// <summary>
        /// Like OrderComponent at the top level, but it hands each loaded child to OrderComponent,
        /// which fills pages and pageNumbers below it.
        /// </summary>
        private void ExitToolbar(AddinHelper node)
        {
            if (null != node["EKl0xN"])
                return;

            node["EKl0xN"] = (OptionsConverter)WindowTree.PublishNode;

            SolutionList kids = node[SelectionLoader.currentGenerator] as SolutionList;
            if (null == kids)
            {
                NodeTable reference = node[SelectionLoader.currentGenerator] as NodeTable;
                if (null != reference)
                {
                    kids = AddStub(reference, securityHandler, true, "") as SolutionList;
                }
            }

            if (null != kids)
            {
                for (int i = 0; i < kids.OpenQueue; ++i)
                {
                    AddinHelper addin = kids[i] as AddinHelper;
                    if (null == addin)
                    {
                        NodeTable kid = kids[i] as NodeTable;
                        if (null != kid)
                        {
                            addin = AddStub(kid, securityHandler, true, "") as AddinHelper;
                        }
                    }
                    if (null != addin)
                    {
                        kids[i] = addin;
                        OrderComponent(addin);
                    }
                }
                kids.FreeActivator = false;
            }
            else
            {
                // A node without a child list must already be an AspectStack here for its
                // DetachForm to be read.
                pageNumbers.Add((node as AspectStack).DetachForm);
            }

            node.QuoteWindow("EKl0xN");
            node.FreeActivator = false;
        }

        /// <summary>
        /// Loads every entry not yet cached, by type: 'n' is parsed at its offset, 'f' gets the
        /// PublishNode placeholder so it is skipped next time, 'A' loads its containing object
        /// stream and unpacks it with DetachClient.
        /// </summary>
        internal void EditBuilder()
        {
            for (int i = 0; i < xrefEntries.Length; i++)
            {
                if (null != xrefEntries[i] && null == xrefEntries[i].EditConfig)
                {
                    switch (xrefEntries[i].ToggleDatabase)
                    {
                        case 'n':
                            stream.Seek(xrefEntries[i].ReplaceComponent, SeekOrigin.Begin);
                            xrefEntries[i].EditConfig = parser.ExitAssistant(buffer, true, "");

                            WindowType image = xrefEntries[i].EditConfig as WindowType;
                            // A parsed stream object with a body offset but no decoded body has
                            // its body read now.
                            if (null != image && 0 < image.InternalImageModificationOffset && null == image.RemoveImage)
                            {
                                NodeTable lengthReference = image[SelectionLoader.activeAddress] as NodeTable;
                                if (null != lengthReference)
                                {
                                    // The body length is stored as a separate object; when that
                                    // doesn't load as a Component, the lockList and
                                    // handlerDisposed values times 3 are used. Example: 100 and 50
                                    // give 15000.
                                    Component comp = AddStub(lengthReference, securityHandler, true, "") as Component;
                                    if (null == comp)
                                    {
                                        int width = image.AttachConnection(SelectionLoader.lockList, 0);
                                        int height = image.AttachConnection(SelectionLoader.handlerDisposed, 0);
                                        comp = new Component(width * height * 3);
                                    }

                                    if (null != comp)
                                    {
                                        // The body is read from InternalImageModificationOffset
                                        // through the parser, with the object's SelectMenu and
                                        // CleanAssistant values and the current securityHandler.
                                        stream.Seek(image.InternalImageModificationOffset, SeekOrigin.Begin);
                                        int deflatedLength = (int)comp.AddMethod;
                                        image.RemoveImage = parser.EditSymbol(deflatedLength, (int)image.SelectMenu, (int)image.CleanAssistant, securityHandler, buffer);
                                    }
                                }
                            }
                            break;
                        case 'f':
                            xrefEntries[i].EditConfig = WindowTree.PublishNode;
                            break;
                        case 'A':
                            // ReplaceComponent of an 'A' entry holds the number of its containing
                            // stream, which is loaded through a reference built from it.
                            NodeTable node = new NodeTable((int)xrefEntries[i].ReplaceComponent, 1);
                            WindowType objectStream = AddStub(node, securityHandler, true, "") as WindowType;
                            if (null != objectStream)
                            {
                                DetachClient(objectStream, i);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same pass as EditBuilder, but stream objects whose body is missing or empty are gathered
        /// by entry index and handed to RemoveGroup, which derives their lengths from where the
        /// next object starts.
        /// </summary>
        internal void FreeView()
        {
            Dictionary<int, WindowType> imgs = new Dictionary<int, WindowType>();
            for (int i = 0; i < xrefEntries.Length; i++)
            {
                if (null != xrefEntries[i] && null == xrefEntries[i].EditConfig)
                {
                    switch (xrefEntries[i].ToggleDatabase)
                    {
                        case 'n':
                            stream.Seek(xrefEntries[i].ReplaceComponent, SeekOrigin.Begin);
                            xrefEntries[i].EditConfig = parser.ExitAssistant(buffer, true, "");

                            WindowType image = xrefEntries[i].EditConfig as WindowType;
                            if (null != image)
                            {
                                if (0 < image.InternalImageModificationOffset && (null == image.RemoveImage || 0 == image.RemoveImage.Length))
                                {
                                    // Keyed by entry index so RemoveGroup can find the object's
                                    // start offset in xrefEntries.
                                    imgs[i] = image;
                                }
                            }
                            break;
                        case 'f':
                            xrefEntries[i].EditConfig = WindowTree.PublishNode;
                            break;
                        case 'A':
                            NodeTable node = new NodeTable((int)xrefEntries[i].ReplaceComponent, 1);
                            WindowType objectStream = AddStub(node, securityHandler, true, "") as WindowType;
                            if (null != objectStream)
                            {
                                // A containing stream with no decoded body is read only when its
                                // length loads as a Component; otherwise it isn't unpacked and its
                                // objects stay unloaded.
                                if (null == objectStream.RemoveImage)
                                {
                                    NodeTable lengthReference = objectStream[SelectionLoader.activeAddress] as NodeTable;
                                    if (null != lengthReference)
                                    {
                                        Component comp = AddStub(lengthReference, securityHandler, true, "") as Component;
                                        if (null != comp)
                                        {
                                            stream.Seek(objectStream.InternalImageModificationOffset, SeekOrigin.Begin);
                                            int deflatedLength = (int)comp.AddMethod;
                                            objectStream.RemoveImage = parser.EditSymbol(deflatedLength, (int)objectStream.SelectMenu, (int)objectStream.CleanAssistant, securityHandler, buffer);
                                            // The entry keyed by the stream's DetachForm is
                                            // removed from the set, since its body is now read.
                                            imgs.Remove((int)objectStream.DetachForm);
                                        }
                                    }
                                }

                                if (null != objectStream.RemoveImage)
                                {
                                    DetachClient(objectStream, i);
                                }
                            }
                            break;
                    }
                }
            }

            if (0 < imgs.Count)
            {
                RemoveGroup(imgs);
            }
        }
        /// <summary>
        /// Reads bodies whose declared length is missing or doubtful, using the gap to the next
        /// object's start as the real extent.
        /// </summary>
        private void RemoveGroup(Dictionary<int, WindowType> images)
        {
            // Sorted start offsets of all entries; empty slots put zeros at the front.
            long[] imgStart = ShowConnection();
            foreach (KeyValuePair<int, WindowType> kvp in images)
            {
                WindowType img = kvp.Value;

                // Value under ClCB80, empty when absent; it only matters in the comparison with
                // "PNG" below.
                string format = img.CleanPackage("ClCB80", "");

                Component comp = null;
                NodeTable node = img[SelectionLoader.activeAddress] as NodeTable;
                if (null != node)
                {
                    comp = AddStub(node, securityHandler, true, "") as Component;
                }
                else
                {
                    comp = img[SelectionLoader.activeAddress] as Component;
                }
                // A missing length becomes 0, which makes the offset gap the length.
                if (null == comp)
                    comp = new Component(0);

                bool bNeedReplace = false;

                stream.Seek(img.InternalImageModificationOffset, SeekOrigin.Begin);
                int deflatedLength = (int)comp.AddMethod;
                int deflatedLengthFromGB = 0;
                long key = xrefEntries[kvp.Key].ReplaceComponent;
                // The object's own start is found in the sorted list and equal starts are skipped,
                // so the next larger start marks the end. Example: starts 0, 0, 120, 450, 900, key
                // 450 and body at 470 give 900 - 470 = 430; for the last object the stream length
                // is the end.
                int index = Array.IndexOf(imgStart, key);
                if (0 <= index)
                {
                    while (index < imgStart.Length && imgStart[index] == key)
                        ++index;

                    if (index < imgStart.Length)
                        deflatedLengthFromGB = (int)(imgStart[index] - img.InternalImageModificationOffset);
                    else
                        deflatedLengthFromGB = (int)(parser.RebuildAddin.Length - img.InternalImageModificationOffset);
                    // With no declared length, the gap is used and the body is marked for the
                    // trimming path.
                    if (0 == deflatedLength)
                    {
                        deflatedLength = deflatedLengthFromGB;
                        bNeedReplace = true;
                    }
                }

                // The trimming path is never taken when the value is "PNG".
                bNeedReplace = format != "PNG" & bNeedReplace;

                if (0 < deflatedLength)
                {
                    // The gap is reduced by nine, the length of the literal, before it is
                    // compared.
                    deflatedLengthFromGB -= "NetKorman".Length;

                    // A gap more than three bytes past the declared length replaces it. Example:
                    // declared 100, gap 120 becomes 111, and 111 > 103, so 111 bytes are read and
                    // trimmed.
                    if (deflatedLengthFromGB > deflatedLength + 3)
                    {
                        bNeedReplace = true;
                        deflatedLength = deflatedLengthFromGB;
                    }

                    if (bNeedReplace)
                    {
                        // This read uses a fresh OutlineProvider; securityHandler is applied
                        // afterwards through ShowConnection on the trimmed body.
                        img.RemoveImage = parser.EditSymbol(deflatedLength, (int)img.SelectMenu, (int)img.CleanAssistant, new OutlineProvider(), buffer);

                        // Fixed byte sequence searched for backwards from the end; where found at
                        // a position above 3 the body is cut there, otherwise it keeps its full
                        // length.
                        byte[] findBytes = new byte[] { 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 };

                        byte[] prevBytes = new byte[findBytes.Length];

                        if (img.RemoveImage.Length > findBytes.Length)
                        {
                            long nPos = img.RemoveImage.Length - findBytes.Length;

                            // Tries positions from Length - 11 down to 4, reading 11 bytes at
                            // each; the first match from the end wins.
                            for (; nPos > 3; nPos -= 1L)
                            {
                                img.RemoveImage.Position = nPos;
                                img.RemoveImage.Read(prevBytes, 0, prevBytes.Length);

                                if (VectorAttribute.SaveLine(findBytes, 0, prevBytes, 0, findBytes.Length))
                                    break;
                            }
                            if (3 < nPos)
                                img.RemoveImage.SetLength(nPos);
                        }
                        else
                        {
                            // A body no longer than the marker is emptied.
                            img.RemoveImage.SetLength(0);
                        }

                        // Applied only to a non-empty body and only when securityHandler is
                        // something other than an OutlineProvider.
                        if (0 < img.RemoveImage.Length && !(securityHandler is OutlineProvider))
                        {
                            img.RemoveImage = securityHandler.ShowConnection(img.RemoveImage, (int)img.SelectMenu, (int)img.CleanAssistant) as TeltanexManager;
                        }
                    }
                    else
                    {
                        // The declared length is kept and the body is read with securityHandler in
                        // one step.
                        img.RemoveImage = parser.EditSymbol(deflatedLength, (int)img.SelectMenu, (int)img.CleanAssistant, securityHandler, buffer);
                    }
                }
                else
                    img.RemoveImage = new DirectoryContext();
            }
        }

        /// <summary>
        /// Start offsets of every entry, sorted, so RemoveGroup can find the object that follows
        /// any given one; empty slots contribute 0.
        /// </summary>
        private long[] ShowConnection()
        {
            long[] starts = new long[xrefEntries.Length];
            for (int i = 0; i < xrefEntries.Length; ++i)
            {
                if (null != xrefEntries[i])
                    starts[i] = xrefEntries[i].ReplaceComponent;
            }

            Array.Sort(starts);
            return starts;
        }

        /// <summary>
        /// Looks up ctrl in catalog, then in the generatorCount dictionary when catalog lacks it; a
        /// reference found is loaded and written back where it was found, and dictionaries and
        /// lists go through SaveEmulator.
        /// </summary>
        internal void SelectProcess(string ctrl)
        {
            AddinHelper root = catalog;
            OptionsConverter info = root[ctrl];
            if (null == info)
            {
                // The generatorCount dictionary is loaded once and cached into catalog.
                AddinHelper names = root[SelectionLoader.generatorCount] as AddinHelper;
                if (null == names)
                {
                    NodeTable node = catalog[SelectionLoader.generatorCount] as NodeTable;
                    if (null != node)
                    {
                        names = AddStub(node, securityHandler, true, "") as AddinHelper;
                        if (null != names)
                            catalog[SelectionLoader.generatorCount] = names;
                    }
                }

                if (null != names)
                {
                    root = names;
                    info = root[ctrl];
                }
            }

            // Only references are loaded; inline values are stored back unchanged.
            if (null != info && ProcessDesigner.lineAvailable == info.ShowServer)
            {
                info = AddStub(info as NodeTable, securityHandler, true, "");
            }

            if (null != info)
            {
                root[ctrl] = info;
                if (info is AddinHelper || ProcessDesigner.childVariable == info.ShowServer)
                {
                    SaveEmulator(info, false, false);
                }
            }
        }

        /// <summary>
        /// Runs SaveAspect over the page tree first so child lists are loaded, then loads the
        /// nextUrl object and passes it to SaveEmulator; returns null when nextUrl is missing or
        /// not a dictionary.
        /// </summary>
        internal AddinHelper DetachVector()
        {
            SaveAspect(catalog[SelectionLoader.windowHandle] as AddinHelper);
            AddinHelper execInst = catalog[SelectionLoader.nextUrl] as AddinHelper;
            if (null == execInst)
            {
                NodeTable node = catalog[SelectionLoader.nextUrl] as NodeTable;
                if (null != node)
                {
                    execInst = AddStub(node, securityHandler, true, "") as AddinHelper;
                }
            }

            if (null != execInst)
            {
                SaveEmulator(execInst, false, false);
            }
            return execInst;
        }
        /// <summary>
        /// Resolves catalog's generatorCount dictionary, caching it in catalog, then its nextId
        /// entry, caching that too, and runs SaveEmulator on it; CloneMenuItem and DetachRegistry
        /// do the same for lastMessage and outputToken.
        /// </summary>
        internal void BuildBitmap()
        {
            AddinHelper wrapper = catalog[SelectionLoader.generatorCount] as AddinHelper;
            if (null == wrapper)
            {
                NodeTable node = catalog[SelectionLoader.generatorCount] as NodeTable;
                if (null != node)
                {
                    wrapper = AddStub(node, securityHandler, true, "") as AddinHelper;
                    if (null != wrapper)
                        catalog[SelectionLoader.generatorCount] = wrapper;
                }
            }

            if(null != wrapper)
            {
                AddinHelper item = wrapper[SelectionLoader.nextId] as AddinHelper;
                if(null == item)
                {
                    NodeTable node = wrapper[SelectionLoader.nextId] as NodeTable;
                    if (null != node)
                    {
                        item = AddStub(node, securityHandler, true, "") as AddinHelper;
                    }
                }

                if(null != item)
                {
                    wrapper[SelectionLoader.nextId] = item;
                    SaveEmulator(item, false, false);
                }
            }
        }

        internal void CloneMenuItem(bool cleanUnrelated)
        {
            AddinHelper wrapper = catalog[SelectionLoader.generatorCount] as AddinHelper;
            if (null == wrapper)
            {
                NodeTable node = catalog[SelectionLoader.generatorCount] as NodeTable;
                if (null != node)
                {
                    wrapper = AddStub(node, securityHandler, true, "") as AddinHelper;
                    if (null != wrapper)
                        catalog[SelectionLoader.generatorCount] = wrapper;
                }
            }

            if (null != wrapper)
            {
                AddinHelper item = wrapper[SelectionLoader.lastMessage] as AddinHelper;
                if (null == item)
                {
                    NodeTable node = wrapper[SelectionLoader.lastMessage] as NodeTable;
                    if (null != node)
                    {
                        item = AddStub(node, securityHandler, true, "") as AddinHelper;
                    }
                }

                if (null != item)
                {
                    wrapper[SelectionLoader.lastMessage] = item;
                    // This variant passes cleanUnrelated through as SaveEmulator's third argument;
                    // the others pass false.
                    SaveEmulator(item, false, cleanUnrelated);
                }
            }
        }

        internal void DetachRegistry()
        {
            AddinHelper wrapper = catalog[SelectionLoader.generatorCount] as AddinHelper;
            if (null == wrapper)
            {
                NodeTable node = catalog[SelectionLoader.generatorCount] as NodeTable;
                if (null != node)
                {
                    wrapper = AddStub(node, securityHandler, true, "") as AddinHelper;
                    if (null != wrapper)
                        catalog[SelectionLoader.generatorCount] = wrapper;
                }
            }

            if (null != wrapper)
            {
                AddinHelper item = wrapper[SelectionLoader.outputToken] as AddinHelper;
                if (null == item)
                {
                    NodeTable node = wrapper[SelectionLoader.outputToken] as NodeTable;
                    if (null != node)
                    {
                        item = AddStub(node, securityHandler, true, "") as AddinHelper;
                    }
                }

                if (null != item)
                {
                    wrapper[SelectionLoader.outputToken] = item;
                    SaveEmulator(item, false, false);
                }
            }
        }

        /// <summary>
        /// Returns the page at index with its entries loaded, handling three named keys specially
        /// and loading every other reference in place.
        /// </summary>
        internal AddinHelper ResolveNetwork(int index, bool bCleanDuplicatedResources, bool bCleanUnrelatedResources)
        {
            if (index < 0 || index >= pageCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // AddMethod finds the page by walking the tree and skipping subtrees by their counts.
            AddinHelper refs = AddMethod(index);

            string[] propStores = refs.PublishProcess;
            foreach(string propStore in propStores)
            {
                switch (propStore)
                {
                    // Acts on the timerPosition entry, and only when bCleanDuplicatedResources is
                    // set.
                    case "DuplicateUnrefResource":
                        if (bCleanDuplicatedResources)
                        {
                            SaveEmulator(refs[SelectionLoader.timerPosition], false, false);
                        }
                        break;
                    // Only when bCleanUnrelatedResources is set: a pathPosition reference that
                    // loads as a stream is replaced by a one-element list holding the reference,
                    // one that loads as a list is stored directly, and in both cases the entry's
                    // cache is cleared.
                    case "cleanDuplicatedImages":
                        if (bCleanUnrelatedResources)
                        {
                            OptionsConverter contents = refs[SelectionLoader.pathPosition];
                            if (ProcessDesigner.lineAvailable == contents.ShowServer)
                            {
                                NodeTable pending = contents as NodeTable;
                                // The object number is read before loading, since it is needed to
                                // clear that entry afterwards.
                                long ordNo = pending.SaveComponent;
                                contents = AddStub(pending, securityHandler, true, "");
                                if (contents is WindowType)
                                {
                                    // Clearing EditConfig makes the next AddStub for this number
                                    // parse it from the stream again.
                                    xrefEntries[ordNo].EditConfig = null;

                                    SolutionList cascadeItemStore = new SolutionList();
                                    cascadeItemStore.ExtractOutline(pending);
                                    refs[SelectionLoader.pathPosition] = cascadeItemStore;
                                }
                                else if (ProcessDesigner.childVariable == contents.ShowServer)
                                {
                                    xrefEntries[ordNo].EditConfig = null;
                                    refs[SelectionLoader.pathPosition] = contents;
                                }
                            }
                        }
                        break;
                    case "segments":
                        // The previousKeywords entry is loaded if it's a reference, then six of
                        // its entries are loaded in place.
                        OptionsConverter resources = refs[SelectionLoader.previousKeywords];
                        if (ProcessDesigner.lineAvailable == resources.ShowServer)
                        {
                            resources = AddStub(resources as NodeTable, securityHandler, true, "");
                        }

                        if (null != resources)
                        {
                            refs[SelectionLoader.previousKeywords] = resources;
                            AddinHelper addin = resources as AddinHelper;
                            {
                                NodeTable node = addin[SelectionLoader.optionsInitialized] as NodeTable;
                                if (null != node)
                                    addin[SelectionLoader.optionsInitialized] = AddStub(node, securityHandler, true, "");
                            }
                            {
                                NodeTable node = addin[SelectionLoader.valuesCollection] as NodeTable;
                                if (null != node)
                                    addin[SelectionLoader.valuesCollection] = AddStub(node, securityHandler, true, "");
                            }
                            {
                                NodeTable node = addin[SelectionLoader.firstMessage] as NodeTable;
                                if (null != node)
                                    addin[SelectionLoader.firstMessage] = AddStub(node, securityHandler, true, "");
                            }
                            {
                                NodeTable node = addin[SelectionLoader.versionHeader] as NodeTable;
                                if (null != node)
                                    addin[SelectionLoader.versionHeader] = AddStub(node, securityHandler, true, "");
                            }
                            {
                                NodeTable node = addin[SelectionLoader.firstPropStore] as NodeTable;
                                if (null != node)
                                    addin[SelectionLoader.firstPropStore] = AddStub(node, securityHandler, true, "");
                            }
                            {
                                NodeTable node = addin[SelectionLoader.childTimer] as NodeTable;
                                if (null != node)
                                    addin[SelectionLoader.childTimer] = AddStub(node, securityHandler, true, "");
                            }
                            addin.FreeActivator = false;
                        }
                        break;
                    default:
                        // Any other key holding a reference is loaded and written back; inline
                        // values stay as they are.
                        OptionsConverter other = refs[propStore];
                        if (ProcessDesigner.lineAvailable == other.ShowServer)
                        {
                            other = AddStub(other as NodeTable, securityHandler, true, "");
                            refs[propStore] = other;
                        }
                        break;
                }
            }
            refs.FreeActivator = false;
            return refs;
        }

        /// <summary>
        /// Returns one dictionary per requested page index, with inherited resources merged and
        /// inherited keys filled, and in duplicate mode a separate page object.
        /// </summary>
        internal AddinHelper[] ViewVector(int[] indexs, bool bInRDuplicateModeButPartMode, bool bInRPartModeButDuplicateMode)
        {
            DeviceLoader[] crossRebuilds = xrefEntries;
            // Only in duplicate-without-part mode is the table replaced by copies made with the
            // DeviceLoader copy constructor, so everything cached during this call lands in the
            // copies; the original array is put back at the end.
            if(bInRDuplicateModeButPartMode && !bInRPartModeButDuplicateMode)
            {
                DeviceLoader[] copies = new DeviceLoader[xrefEntries.Length];
                for (int i = 0; i < copies.Length; ++i)
                {
                    if (null != xrefEntries[i])
                    {
                        copies[i] = new DeviceLoader(xrefEntries[i]);
                    }
                }

                xrefEntries = copies;
            }

            AddinHelper[] refs = new AddinHelper[indexs.Length];
            for (int i = 0; i < indexs.Length; ++i)
            {
                AddinHelper root = null;
                // pages serves as a cache; indexes past its end are found through AddMethod.
                if (indexs[i] < pages.Count)
                {
                    root = pages[indexs[i]];
                }
                if (null == root)
                {
                    root = AddMethod(indexs[i]);
                }

                // Resources are merged before any duplication, so the page carries the merged
                // dictionary into BitmapDesigner.OrderPartition.
                ChangeDomain(root);

                if (bInRDuplicateModeButPartMode)
                {
                    AspectStack sessCtlPage = root as AspectStack;
                    // The object returned by BitmapDesigner.OrderPartition is used from here on;
                    // when both old and new are AspectStack, the page number is carried over.
                    root = BitmapDesigner.OrderPartition(root);
                    if (null != sessCtlPage && root is AspectStack)
                        (root as AspectStack).DetachForm = sessCtlPage.DetachForm;

                    SaveEmulator(root, false, false);

                    // A new SolutionList filled element by element replaces timerPosition, so the
                    // result no longer shares that list object with its source.
                    SolutionList timerPosition = root[SelectionLoader.timerPosition] as SolutionList;
                    if (null != timerPosition)
                    {
                        SolutionList contentsCopy = new SolutionList();
                        for (int j = 0; j < timerPosition.OpenQueue; ++j)
                        {
                            contentsCopy.ExtractOutline(timerPosition[j]);
                        }

                        root[SelectionLoader.timerPosition] = contentsCopy;
                    }
                }

                // Five inheritable keys, then the cancelPosition component, are filled from
                // ancestors where the page lacks them.
                LoadReference(root, SelectionLoader.timer);
                LoadReference(root, SelectionLoader.urlCollection);
                LoadReference(root, SelectionLoader.parentQuery);
                LoadReference(root, SelectionLoader.outputAvailable);
                LoadReference(root, SelectionLoader.rootVersion);
                QuoteComponent(root);

                refs[i] = root;
            }

            // Restores the array swapped at the start; when no swap happened this assigns the same
            // array.
            xrefEntries = crossRebuilds;

            return refs;
        }

        /// <summary>
        /// When root lacks key n, copies the list found under n in the nearest ancestor reached
        /// through urlSet links.
        /// </summary>
        private void LoadReference(AddinHelper root, DriveLoader n)
        {
            if (null == root[n])
            {
                SolutionList refs = null;
                if (null != root[SelectionLoader.urlSet])
                {
                    // First loop: the parent is still a reference; it follows only ancestors
                    // already cached in the entries and stops at the first one not loaded or not a
                    // dictionary.
                    NodeTable parentReference = root[SelectionLoader.urlSet] as NodeTable;
                    while (null != parentReference)
                    {
                        DeviceLoader cfg = NavigateAssembly[parentReference.SaveComponent];
                        if (null == cfg)
                            break;

                        AddinHelper config = cfg.EditConfig as AddinHelper;
                        if (null == config)
                            break;

                        refs = config[n] as SolutionList;

                        if (null != refs)
                            break;

                        parentReference = config[SelectionLoader.urlSet] as NodeTable;
                    }

                    // Second loop: the parent is already loaded; references found at key n are
                    // loaded through the entries and cached there. Since the parent link is either
                    // a reference or a dictionary, only one loop runs its body.
                    AddinHelper reduced = root[SelectionLoader.urlSet] as AddinHelper;
                    while (null != reduced)
                    {
                        refs = reduced[n] as SolutionList;
                        if (null == refs)
                        {
                            NodeTable valueReference = reduced[n] as NodeTable;
                            if (null != valueReference)
                            {
                                DeviceLoader cfg = NavigateAssembly[valueReference.SaveComponent];
                                if (null == cfg)
                                    break;

                                if (null == cfg.EditConfig)
                                {
                                    cfg.EditConfig = AddStub(valueReference, securityHandler, true, "") as SolutionList;
                                }
                                refs = cfg.EditConfig as SolutionList;
                            }
                        }
                        if (null != refs)
                            break;
                        reduced = reduced[SelectionLoader.urlSet] as AddinHelper;
                    }
                }

                // Nothing is written when no ancestor has the key.
                if (null != refs)
                    root[n] = refs;
            }
        }

        /// <summary>
        /// Same two-loop ancestor search as LoadReference, for the Component under cancelPosition.
        /// </summary>
        private void QuoteComponent(AddinHelper root)
        {
            if (null == root[SelectionLoader.cancelPosition])
            {
                Component comp = null;
                if (null != root[SelectionLoader.urlSet])
                {
                    NodeTable parentReference = root[SelectionLoader.urlSet] as NodeTable;
                    while (null != parentReference)
                    {
                        DeviceLoader cfg = NavigateAssembly[parentReference.SaveComponent];
                        if (null == cfg)
                            break;

                        AddinHelper config = cfg.EditConfig as AddinHelper;
                        if (null == config)
                            break;

                        comp = config[SelectionLoader.cancelPosition] as Component;

                        if (null != comp)
                            break;

                        parentReference = config[SelectionLoader.urlSet] as NodeTable;
                    }

                    AddinHelper reduced = root[SelectionLoader.urlSet] as AddinHelper;
                    while (null != reduced)
                    {
                        comp = reduced[SelectionLoader.cancelPosition] as Component;
                        if (null == comp)
                        {
                            NodeTable valueReference = reduced[SelectionLoader.cancelPosition] as NodeTable;
                            if (null != valueReference)
                            {
                                DeviceLoader cfg = NavigateAssembly[valueReference.SaveComponent];
                                if (null == cfg)
                                    break;

                                if (null == cfg.EditConfig)
                                {
                                    cfg.EditConfig = AddStub(valueReference, securityHandler, true, "") as SolutionList;
                                }
                                comp = cfg.EditConfig as Component;
                            }
                        }
                        if (null != comp)
                            break;
                        reduced = reduced[SelectionLoader.urlSet] as AddinHelper;
                    }
                }

                if (null != comp)
                    root[SelectionLoader.cancelPosition] = comp;
            }
        }

        /// <summary>
        /// Merges the page's own previousKeywords dictionary with the nearest inherited one and
        /// stores the result on the page.
        /// </summary>
        private void ChangeDomain(AddinHelper root)
        {
            // Inherited dictionary, found with the same two-loop ancestor search as LoadReference.
            AddinHelper changedInfoRepr = null;
            if (null != root[SelectionLoader.urlSet])
            {
                NodeTable parentReference = root[SelectionLoader.urlSet] as NodeTable;
                while (null != parentReference)
                {
                    DeviceLoader cfg = NavigateAssembly[parentReference.SaveComponent];
                    if (null == cfg)
                        break;

                    AddinHelper config = cfg.EditConfig as AddinHelper;
                    if (null == config)
                        break;

                    changedInfoRepr = config[SelectionLoader.previousKeywords] as AddinHelper;

                    if (null != changedInfoRepr)
                        break;

                    parentReference = config[SelectionLoader.urlSet] as NodeTable;
                }

                AddinHelper reduced = root[SelectionLoader.urlSet] as AddinHelper;
                while (null != reduced)
                {
                    changedInfoRepr = reduced[SelectionLoader.previousKeywords] as AddinHelper;
                    if (null == changedInfoRepr)
                    {
                        NodeTable valueReference = reduced[SelectionLoader.previousKeywords] as NodeTable;
                        if (null != valueReference)
                        {
                            DeviceLoader cfg = NavigateAssembly[valueReference.SaveComponent];
                            if (null != cfg)
                            {
                                if (null == cfg.EditConfig)
                                {
                                    cfg.EditConfig = AddStub(valueReference, securityHandler, true, "");
                                }
                                changedInfoRepr = cfg.EditConfig as AddinHelper;
                            }
                        }
                    }
                    if (null != changedInfoRepr)
                        break;
                    reduced = reduced[SelectionLoader.urlSet] as AddinHelper;
                }
            }

            // The page's own dictionary; when loaded here from a reference, its categoryHandle
            // entry is cleared.
            AddinHelper stateInfoRepr = root[SelectionLoader.previousKeywords] as AddinHelper;
            if (null == stateInfoRepr)
            {
                NodeTable node = root[SelectionLoader.previousKeywords] as NodeTable;
                if (null != node)
                {
                    DeviceLoader cfg = NavigateAssembly[node.SaveComponent];
                    if (null != cfg)
                    {
                        if (null == cfg.EditConfig)
                        {
                            cfg.EditConfig = AddStub(node, securityHandler, true, "");
                        }
                        stateInfoRepr = cfg.EditConfig as AddinHelper;
                        if (null != stateInfoRepr)
                            stateInfoRepr[SelectionLoader.categoryHandle] = null;
                    }
                }
            }

            if (null != stateInfoRepr)
            {
                // Seven entries are loaded in place on each dictionary before the merge.
                CleanComponent(SelectionLoader.optionsInitialized, stateInfoRepr);
                CleanComponent(SelectionLoader.valuesCollection, stateInfoRepr);
                CleanComponent(SelectionLoader.namesDisposed, stateInfoRepr);
                CleanComponent(SelectionLoader.firstPropStore, stateInfoRepr);
                CleanComponent(SelectionLoader.versionHeader, stateInfoRepr);
                CleanComponent(SelectionLoader.childTimer, stateInfoRepr);
                CleanComponent(SelectionLoader.firstMessage, stateInfoRepr);
            }
            if (null != changedInfoRepr)
            {
                CleanComponent(SelectionLoader.optionsInitialized, changedInfoRepr);
                CleanComponent(SelectionLoader.valuesCollection, changedInfoRepr);
                CleanComponent(SelectionLoader.namesDisposed, changedInfoRepr);
                CleanComponent(SelectionLoader.firstPropStore, changedInfoRepr);
                CleanComponent(SelectionLoader.versionHeader, changedInfoRepr);
                CleanComponent(SelectionLoader.childTimer, changedInfoRepr);
                CleanComponent(SelectionLoader.firstMessage, changedInfoRepr);
            }

            // Two distinct dictionaries are merged by OutlineSite.ToggleDatabase. Otherwise
            // stateInfoRepr takes the inherited one, so with no ancestor dictionary it becomes
            // null and the page keeps its previousKeywords value as it was.
            if (null != stateInfoRepr && null != changedInfoRepr)
            {
                if (!ReferenceEquals(stateInfoRepr, changedInfoRepr))
                    stateInfoRepr = OutlineSite.ToggleDatabase(stateInfoRepr, changedInfoRepr);
            }
            else
            {
                stateInfoRepr = changedInfoRepr;
            }

            if (null != stateInfoRepr)
            {
                // A stream dictionary is rebuilt as a plain AddinHelper from its EditView before
                // being stored.
                if (stateInfoRepr is WindowType)
                {
                    stateInfoRepr = new AddinHelper(stateInfoRepr.EditView);
                }
                root[SelectionLoader.previousKeywords] = stateInfoRepr;
            }
        }

        /// <summary>
        /// Replaces the reference at key n with the object its entry holds, loading it if needed,
        /// and clears DisableToolbar on a dictionary; returns early when the key is missing,
        /// inline, or has no entry.
        /// </summary>
        private void CleanComponent(DriveLoader n, AddinHelper root)
        {
            if (null == root[n])
                return;

            NodeTable node = root[n] as NodeTable;
            if (null == node)
                return;

            DeviceLoader cfg = NavigateAssembly[node.SaveComponent];
            if (null == cfg)
                return;

            if (null == cfg.EditConfig)
            {
                cfg.EditConfig = AddStub(node, securityHandler, true, "");
            }

            AddinHelper info = cfg.EditConfig as AddinHelper;
            if (null != info)
                info.DisableToolbar = false;

            // Writes whatever the entry holds, which is null when the entry can't be loaded.
            root[n] = cfg.EditConfig;
        }
        /// <summary>
        /// Returns a new dictionary with seven keys copied from the page at index; the page itself
        /// first gets its inherited timer and urlCollection lists filled in.
        /// </summary>
        internal AddinHelper ClearResource(int index)
        {
            if (index < 0 || index >= pageCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            AddinHelper refs = AddMethod(index);

            LoadReference(refs, SelectionLoader.timer);
            LoadReference(refs, SelectionLoader.urlCollection);

            AddinHelper copy = new AddinHelper();

            copy[SelectionLoader.timer] = refs[SelectionLoader.timer];
            copy[SelectionLoader.urlCollection] = refs[SelectionLoader.urlCollection];

            copy[SelectionLoader.cancelPosition] = refs[SelectionLoader.cancelPosition];
            copy[SelectionLoader.pathPosition] = refs[SelectionLoader.pathPosition];
            copy[SelectionLoader.previousKeywords] = refs[SelectionLoader.previousKeywords];
            copy[SelectionLoader.previousWrapper] = refs[SelectionLoader.previousWrapper];
            copy[SelectionLoader.timerPosition] = refs[SelectionLoader.timerPosition];

            // SaveEmulator runs on the copy, not on the page.
            SaveEmulator(copy, false, false);

            LoadReference(copy, SelectionLoader.timer);
            LoadReference(copy, SelectionLoader.urlCollection);

            // Same list copying as ViewVector, so the copy's timerPosition list is a different
            // object from the page's.
            SolutionList timerPosition = copy[SelectionLoader.timerPosition] as SolutionList;
            if (null != timerPosition)
            {
                SolutionList contentsCopy = new SolutionList();
                for (int j = 0; j < timerPosition.OpenQueue; ++j)
                {
                    contentsCopy.ExtractOutline(timerPosition[j]);
                }

                copy[SelectionLoader.timerPosition] = contentsCopy;
            }

            return copy;
        }

        internal ToolbarDesigner ResolveImage
        {
            get
            {
                return parser;
            }
        }
        internal QueueDictionary SelectIcon
        {
            get
            {
                return securityHandler;
            }
        }
        internal string SaveDevice
        {
            get
            {
                return version;
            }
        }
        internal long ExtractStub
        {
            get
            {
                return xrefOffset;
            }
        }
        internal bool AttachCommand
        {
            get
            {
                return usesXrefStream;
            }
        }
        internal CommandSite FormatTeltanex
        {
            get
            {
                return catalog;
            }
        }
        internal AddinHelper LoadCommand
        {
            get
            {
                return menuRoot;
            }
        }
        internal AddinHelper IncreaseDockingPane
        {
            get
            {
                return assistantRoot;
            }
        }
        internal AspectStack CheckAddin
        {
            get
            {
                return documentInfo;
            }
        }
        /// <summary>
        /// Public view of the entry array; while ViewVector runs in duplicate mode it returns the
        /// temporary copies.
        /// </summary>
        public DeviceLoader[] NavigateAssembly
        {
            get
            {
                return xrefEntries;
            }
        }
        public List<AspectStack> FreeActivator
        {
            get
            {
                return pages;
            }
        }
        /// <summary>
        /// The setter lets callers set the count used for index checks without DisposeGroup.
        /// </summary>
        internal int ExtractTemplate
        {
            get
            {
                return pageCount;
            }
            set
            {
                pageCount = value;
            }
        }
        internal long OpenQueue
        {
            get
            {
                return xrefEntries.Length;
            }
        }

        /// <summary>
        /// Opens the file: checks the header, reads the chain of sections from xrefOffset, checks
        /// that every 'n' offset lies within the stream, builds the handler, and checks that the
        /// root object and its windowHandle reference can be loaded. Returns false at the first
        /// failing step.
        /// </summary>
        internal bool TestOutline(string outSpectrum, bool bOutSpectrumAllowedToOutput)
        {
            bool bRet = false;

            // index is where ExitImage found the signature; it is also passed to DeployNode as the
            // shift to retry with when a section isn't found at its stated offset.
            int index = ExitImage();
            if (0 <= index)
            {
                xrefOffset = AddAspect();

                if (0 < xrefOffset)
                {
                    if (DeployNode(buffer, xrefOffset, index))
                    {
                        bRet = true;
                        // Any 'n' entry pointing before the start or at or past the end fails the
                        // whole open.
                        for (int i = 0; i < xrefEntries.Length; ++i)
                        {
                            if (null != xrefEntries[i] && 'n' == xrefEntries[i].ToggleDatabase)
                            {
                                if (xrefEntries[i].ReplaceComponent < 0 || xrefEntries[i].ReplaceComponent >= stream.Length)
                                {
                                    bRet = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (bRet)
            {
                // When output isn't allowed, DetachStore is skipped and the handler is a fresh
                // OutlineProvider.
                if (bOutSpectrumAllowedToOutput)
                    DetachStore(outSpectrum);
                else
                    securityHandler = new OutlineProvider();
                AspectStack action = null;
                NodeTable pending = trailers[0][SelectionLoader.currentTimer] as NodeTable;
                if(null != pending)
                {
                    action = AddStub(pending, securityHandler, true, "") as AspectStack;
                }

                bRet = null != action;

                if(bRet)
                {
                    NodeTable node = action[SelectionLoader.windowHandle] as NodeTable;
                    bRet = null != node;

                    // The windowHandle object itself is loaded only when output is allowed;
                    // otherwise only its presence as a reference is checked.
                    if(bRet && bOutSpectrumAllowedToOutput)
                    {
                        AddinHelper wrapper = AddStub(node, securityHandler, true, "") as AspectStack;
                        bRet = null != wrapper;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Grows xrefEntries to at least bytes slots, keeping existing entries; it never shrinks.
        /// Example: 10 slots and bytes 25 give 25 slots with the first 10 copied.
        /// </summary>
        private void ExtractOutline(long bytes)
        {
            if (null == xrefEntries)
            {
                xrefEntries = new DeviceLoader[bytes];
            }
            else if (bytes > xrefEntries.Length)
            {
                DeviceLoader[] oriDevs = new DeviceLoader[bytes];

                Array.Copy(xrefEntries, 0, oriDevs, 0, xrefEntries.Length);
                xrefEntries = oriDevs;
            }
        }

        /// <summary>
        /// Reads 24 bytes from offset 12 and searches from buffer offset 4 for a 12-byte signature;
        /// on a match, version comes from the 8 bytes after it. TestOutline treats a negative
        /// result as failure.
        /// </summary>
        internal int ExitImage()
        {
            long curPos = stream.Seek(12L, SeekOrigin.Begin);
            int bytesRead = stream.Read(buffer, 0, 4 + 12 + 8);

            byte[] bytes = new byte[] { 0, 0, 0, 5, (byte)'c', (byte)'M', (byte)'a', (byte)'P', (byte)'H', (byte)'e', (byte)'A',(byte)'d'};
            int index = VectorAttribute.NavigateXmlFile(buffer, 4, bytes);
            if (0 <= index)
            {
                version = TreeNodeQueue.AddAssembly.PublishReference(buffer, index + 12, 8);
            }

            return index;
        }

        /// <summary>
        /// Starts the section walk with an empty set of visited offsets.
        /// </summary>
        internal bool DeployNode(byte[] data, long pos, int headerOffset)
        {
            return DeployNode(data, pos, headerOffset, new HashSet<long>());
        }

        private bool DeployNode(byte[] data, long pos, int headerOffset, HashSet<long> visited)
        {
            // Each offset is read at most once; a repeat counts as success, so a loop in the chain
            // ends without error.
            if (!visited.Add(pos))
                return true;

            if (TestSelection(data, pos, headerOffset))
            {
                // The trailer appended by the section just read.
                AddinHelper trailer = trailers[trailers.Count - 1];

                // Two offsets are followed from this trailer, both read under keys from
                // IconConverterContextEditor.NavigateXmlFile; a missing or zero value skips that
                // link, and failure of the first link fails the walk.
                long streamOffset = (long)trailer.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(496327), 0);
                if (0 < streamOffset)
                {
                    if (!DeployNode(data, streamOffset, headerOffset, visited))
                        return false;
                }

                long previousOffset = (long)trailer.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(496344), 0);
                if (0 < previousOffset)
                {
                    // The second link isn't followed when it points back at this section or at or
                    // past the end of the stream; both count as success.
                    if (previousOffset == pos || previousOffset >= stream.Length)
                        return true;

                    if (!DeployNode(data, previousOffset, headerOffset, visited))
                        return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads one section at pos, choosing its kind from the first byte that
        /// VectorAttribute.RebuildAddin doesn't skip; on failure it retries once at pos +
        /// headerOffset and adds headerOffset to 'n' offsets read there. Example: pos 1000 and
        /// headerOffset 8 retry at 1008, storing offsets plus 8.
        /// </summary>
        internal bool TestSelection(byte[] data, long pos, int headerOffset)
        {
            bool bRet = false;
            int baseOffset = 0;
            for (int attempt = 0; attempt < 2; ++attempt)
            {
                stream.Seek(pos, SeekOrigin.Begin);
                int first = stream.ReadByte();
                while (VectorAttribute.RebuildAddin(first))
                    first = stream.ReadByte();
                // Steps back one byte so the parser starts on the byte just checked.
                stream.Seek(-1L, SeekOrigin.Current);

                // 'x' starts the table form read by QuoteWindow and a digit the stream form read
                // by AttachBitmap; any other byte leaves bRet false.
                if ('x' == first)
                {
                    if (!xrefKindKnown)
                    {
                        xrefKindKnown = true;
                        usesXrefStream = false;
                    }
                    bRet = QuoteWindow(data, baseOffset);
                }
                else if (first >= '0' && first <= '9')
                {
                    if (!xrefKindKnown)
                    {
                        xrefKindKnown = true;
                        usesXrefStream = true;
                    }
                    bRet = AttachBitmap(data, baseOffset);
                }

                // No retry is made when headerOffset is 0.
                if (bRet || 0 == headerOffset)
                    break;

                pos += headerOffset;
                baseOffset = headerOffset;
            }

            return bRet;
        }

        /// <summary>
        /// Reads a table-form section: an opening token, then subsections of start and count each
        /// followed by count entries of offset, length and type, then two closing tokens and the
        /// trailer dictionary.
        /// </summary>
        private bool QuoteWindow(byte[] data, int baseOffset)
        {
            ConfigInvoker action;

            int length = parser.ReplaceComponent.ExitAssistant(data, out action);
            if (ConfigInvoker.childAddress != action)
            {
                return false;
            }

            while (true)
            {
                // The loop ends at the first token that doesn't start with a digit.
                parser.ReplaceComponent.ReplaceComponent();
                int nPeek = stream.Peek();
                if (nPeek < '0' || nPeek > '9')
                    break;

                length = parser.ReplaceComponent.ExitAssistant(data, out action);
                // Token kinds above lineAvailable in ConfigInvoker order are rejected wherever a
                // number is expected.
                if (action > ConfigInvoker.lineAvailable)
                {
                    return false;
                }
                int start = (int)AssistantEditor.EditConfig(data, 4, length);

                length = parser.ReplaceComponent.ExitAssistant(data, out action);
                if (action > ConfigInvoker.lineAvailable)
                {
                    return false;
                }
                int count = (int)AssistantEditor.EditConfig(data, 4, length);

                // start and count are bounded by the stream length before the table is grown to
                // start + count.
                if (start < 0 || count < 0 || (long)start + count > stream.Length)
                {
                    return false;
                }

                ExtractOutline(start + count);

                for (int number = start; number < start + count; ++number)
                {
                    length = parser.ReplaceComponent.ExitAssistant(data, out action);
                    if (action > ConfigInvoker.lineAvailable)
                    {
                        return false;
                    }
                    long nBodyPos = (long)AssistantEditor.EditConfig(data, 4, length);

                    length = parser.ReplaceComponent.ExitAssistant(data, out action);
                    if (action > ConfigInvoker.lineAvailable)
                    {
                        return false;
                    }
                    int nBodyLength = (int)AssistantEditor.EditConfig(data, 4, length);

                    length = parser.ReplaceComponent.ExitAssistant(data, out action);

                    // The first byte of the type token is the entry type.
                    char type = (char)data[0];
                    // A first entry with number 1, offset 0, length 65535 and type 'f' is stored
                    // at 0 instead; the loop then continues at 1 with the same end, so one extra
                    // entry is read. Example: start 1 and count 3 fill slots 0, 1, 2 and 3.
                    if (0 == nBodyPos && 65535 == nBodyLength && 'f' == type && 1 == number)
                    {
                        number = 0;
                    }
                    // Only empty slots are filled, so the first section read in the chain decides
                    // each number and later sections can't overwrite it.
                    if (xrefEntries[number] == null)
                        xrefEntries[number] = new DeviceLoader(nBodyPos + baseOffset, nBodyLength, type);
                }
            }

            length = parser.ReplaceComponent.ExitAssistant(data, out action);
            if (ConfigInvoker.messageCollection != action)
            {
                return false;
            }
            length = parser.ReplaceComponent.ExitAssistant(data, out action);
            if (ConfigInvoker.categorySet != action)
            {
                return false;
            }
            // The trailer dictionary is parsed from the buffer by parser.EditConfig and turned
            // into the stored WindowType by CleanOptions.
            AddinHelper info = parser.EditConfig(data, 0, 0);
            if (null == info)
            {
                return false;
            }

            WindowType trailer = info.CleanOptions();
            trailers.Add(trailer);

            return true;
        }

        /// <summary>
        /// Reads a stream-form section: the object at the stream position becomes a trailer, the
        /// table is sized from its entrycount and its own number, and PublishPane decodes its body
        /// into entries.
        /// </summary>
        internal bool AttachBitmap(byte[] data, int baseOffset)
        {
            bool bRet = false;
            WindowType root = parser.ExitAssistant(data, false, "") as WindowType;
            if(null != root)
            {
                trailers.Add(root);

                int count = root.AttachConnection("entrycount", 0);
                ExtractOutline(count);
                // The section's own number must fit even when entrycount is smaller.
                if (root.SelectMenu >= xrefEntries.Length)
                {
                    ExtractOutline(root.SelectMenu + 1);
                }

                bRet = PublishPane(root, count, baseOffset);
            }

            return bRet;
        }

        /// <summary>
        /// Reads the three field widths from linktable and decodes entries from the body in
        /// SaveMenu, either as one range from 0 to count or as the first and count pairs in the
        /// list under the key from IconConverterContextEditor.NavigateXmlFile.
        /// </summary>
        internal bool PublishPane(WindowType itemStoreInfo, int count, int baseOffset)
        {
            bool bRet = false;

            SolutionList entries = itemStoreInfo["linktable"] as SolutionList;
            // Without a linktable list, nothing is read and false is returned.
            if (null != entries)
            {
                int typeWidth = entries.AddStub(0);
                int offsetWidth = entries.AddStub(0 + 1);
                int generationWidth = entries.AddStub(0 + 2);

                DirectoryContext pic = itemStoreInfo.SaveMenu as DirectoryContext;
                SolutionList arrayMap = itemStoreInfo[IconConverterContextEditor.NavigateXmlFile(496355)] as SolutionList;
                if (null == arrayMap)
                {
                    bRet = BatchBuildNetwork(pic, 0, count, typeWidth, offsetWidth, generationWidth, baseOffset);
                }
                else
                {
                    // All pairs read from the same body in order, so ranges are consumed in the
                    // order they are listed; the result is that of the last range.
                    for (int i = 0; i < arrayMap.OpenQueue; i += 2)
                    {
                        int firstNumber = arrayMap.AddStub(i);
                        int numberCount = arrayMap.AddStub(i+1);

                        bRet = BatchBuildNetwork(pic, firstNumber, numberCount, typeWidth, offsetWidth, generationWidth, baseOffset);
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Reads count fixed-width records from nextQueue, each three big-endian fields of
        /// typeWidth, offsetWidth and generationWidth bytes, and fills the still-empty entries from
        /// firstNumber on.
        /// </summary>
        internal bool BatchBuildNetwork(DirectoryContext nextQueue, int firstNumber, int count, int typeWidth, int offsetWidth, int generationWidth, int baseOffset)
        {
            int byteper = 0;
            int bitper = 0;
            int bitsperpixel = 0;

            for (int i = firstNumber; i < firstNumber + count; ++i)
            {
                byte v = 0;
                bitsperpixel = v;
                bitper = v;
                byteper = v;

                // Example with widths 1, 2 and 1: bytes 01 00 1A 00 give type 1, offset 26 and
                // length 0.
                for (int j = 0; j < typeWidth; ++j)
                {
                    byteper = (byteper << 8) + nextQueue.ReadByte();
                }
                for (int j = 0; j < offsetWidth; ++j)
                {
                    bitper = (bitper << 8) + nextQueue.ReadByte();
                }
                for (int j = 0; j < generationWidth; ++j)
                {
                    bitsperpixel = (bitsperpixel << 8) + nextQueue.ReadByte();
                }

                // Records for numbers outside the table or already filled are still read, keeping
                // the reader aligned, but discarded.
                if (0 <= i && i < xrefEntries.Length && null == xrefEntries[i])
                {
                    // A zero-width type field means type 1, that is 'n'.
                    int type = typeWidth != 0 ? byteper : 1;

                    // 0 maps to 'f', 1 to 'n', 2 to 'A', and any other value to 'I'.
                    char ctype =
                        type == 0 ? 'f' :
                        type == 1 ? 'n' :
                        type == 2 ? 'A' :
                        'I';
                    long pos = offsetWidth != 0 ? bitper : 0;
                    // Only 'n' offsets are shifted by baseOffset; for 'A' the second field is the
                    // containing stream's number, which AddStub reads back from ReplaceComponent.
                    if ('n' == ctype)
                    {
                        pos += baseOffset;
                    }
                    int len = generationWidth != 0 ? bitsperpixel : 0;

                    xrefEntries[i] = new DeviceLoader(pos, len, ctype);
                }
            }

            return true;
        }

        /// <summary>
        /// The object a reference names, read on first use as EditBuilder reads each entry: from
        /// the entry's offset, or with the object stream that holds it. It stays in the entry.
        /// </summary>
        internal OptionsConverter AddStub(NodeTable reference, QueueDictionary handler, bool withStream, string key)
        {
            // Null references and numbers outside the table give null before any read.
            if (null == reference || reference.SaveComponent < 0 || reference.SaveComponent >= xrefEntries.Length)
                return null;

            DeviceLoader entry = xrefEntries[reference.SaveComponent];
            // A cached EditConfig is returned without touching the stream.
            if (null != entry && null == entry.EditConfig)
            {
                switch (entry.ToggleDatabase)
                {
                    case 'n':
                        stream.Seek(entry.ReplaceComponent, SeekOrigin.Begin);
                        entry.EditConfig = parser.ExitAssistant(buffer, withStream, key);
                        break;
                    case 'A':
                        // Loads the containing stream through its number and unpacks all its
                        // objects; the requested one is then taken from its own entry. 'f' and
                        // other types return whatever EditConfig already holds.
                        WindowType objectStream = AddStub(new NodeTable((int)entry.ReplaceComponent, 1), handler, withStream, key) as WindowType;
                        if (null != objectStream)
                            DetachClient(objectStream, (int)reference.SaveComponent);
                        break;
                }
            }

            return null == entry ? null : entry.EditConfig;
        }

        /// <summary>
        /// Unpacks an object stream: reads entries pairs of object number and offset, then seeks to
        /// itemStart plus each offset and parses that object with DisposeMethod.
        /// </summary>
        private void DetachClient(WindowType root, int index)
        {
            int entries = root.AttachConnection("entries", 0);
            int off_entriesStart = root.AttachConnection("itemStart", 0);

            int[] entriesPoster = new int[entries];
            int[] entriesOffsets = new int[entries];
            DirectoryContext custom = root.SaveMenu as DirectoryContext;
            ToolbarDesigner objectParser = new ToolbarDesigner(custom);
            ConfigInvoker action;
            for (int i = 0; i < entries; ++i)
            {
                int nGetHeaderMinLength = objectParser.ReplaceComponent.ExitAssistant(buffer, out action);
                if (ConfigInvoker.lineAvailable == action)
                {
                    // A token that isn't a number leaves that slot 0.
                    entriesPoster[i] = (int)AssistantEditor.EditConfig(buffer, 4, nGetHeaderMinLength);
                }

                nGetHeaderMinLength = objectParser.ReplaceComponent.ExitAssistant(buffer, out action);
                if (ConfigInvoker.lineAvailable == action)
                {
                    entriesOffsets[i] = (int)AssistantEditor.EditConfig(buffer, 4, nGetHeaderMinLength);
                }
            }

            for (int i = 0; i < entries; ++i)
            {
                if (entriesPoster[i] < 0 || entriesPoster[i] >= xrefEntries.Length)
                {
                    continue;
                }

                // All pairs are read before the first seek, since the pairs and the objects share
                // the same body reader.
                custom.Seek(off_entriesStart + entriesOffsets[i], SeekOrigin.Begin);
                OptionsConverter info = objectParser.DisposeMethod(buffer, entriesPoster[i]);
                if(null == xrefEntries[entriesPoster[i]])
                {
                    continue;
                }
                // The parsed object is stored only when the number's entry says it lives in this
                // stream (type 'A' pointing to root.SelectMenu); otherwise it is parsed and
                // dropped.
                if ('A' == xrefEntries[entriesPoster[i]].ToggleDatabase && xrefEntries[entriesPoster[i]].ReplaceComponent == root.SelectMenu)
                {
                    xrefEntries[entriesPoster[i]].EditConfig = info;
                }
            }
        }

        /// <summary>
        /// Replaces every reference inside every loaded object with the object it names, then does
        /// the same for pages whose DetachForm is 0.
        /// </summary>
        internal void ViewPane()
        {
            for (int i = 0; i < xrefEntries.Length; i++)
            {
                if (null != xrefEntries[i] && null != xrefEntries[i].EditConfig)
                {
                    OptionsConverter config = xrefEntries[i].EditConfig;
                    if (config is AddinHelper)
                        ListControl(config as AddinHelper);
                    else if (ProcessDesigner.childVariable == config.ShowServer)
                        ExtractSelection(config as SolutionList);
                }
            }

            for (int i = 0; i < pages.Count; ++i)
            {
                if(0 == pages[i].DetachForm)
                {
                    ListControl(pages[i]);
                }
            }
        }
        internal void ListControl(AddinHelper addin)
        {
            string[] keys = addin.PublishProcess;
            foreach (string key in keys)
            {
                // An unloadable reference becomes the PublishNode placeholder, so no reference
                // remains; nested dictionaries and lists are walked recursively.
                switch (addin[key].ShowServer)
                {
                    case ProcessDesigner.lineAvailable:
                        OptionsConverter info = AddStub(addin[key] as NodeTable, securityHandler, true, "");
                        if (null == info)
                        {
                            info = WindowTree.PublishNode;
                        }
                        addin[key] = info;
                        break;
                    case ProcessDesigner.lastPropStore:
                        ListControl(addin[key] as AddinHelper);
                        break;
                    case ProcessDesigner.childVariable:
                        ExtractSelection(addin[key] as SolutionList);
                        break;
                }
            }
        }

        /// <summary>
        /// List counterpart of ListControl, handling each element the same way.
        /// </summary>
        private void ExtractSelection(SolutionList ls)
        {
            for (int i = 0; i < ls.OpenQueue; ++i)
            {
                switch (ls[i].ShowServer)
                {
                    case ProcessDesigner.lineAvailable:
                        OptionsConverter info = AddStub(ls[i] as NodeTable, securityHandler, true, "");
                        if (null == info)
                        {
                            info = WindowTree.PublishNode;
                        }
                        ls[i] = info;
                        break;
                    case ProcessDesigner.lastPropStore:
                        ListControl(ls[i] as AddinHelper);
                        break;
                    case ProcessDesigner.childVariable:
                        ExtractSelection(ls[i] as SolutionList);
                        break;
                }
            }
        }

        /// <summary>
        /// Position of a page number in visit order, or -1 when absent.
        /// </summary>
        internal int SavePage(long index)
        {
            return pageNumbers.IndexOf(index);
        }

        /// <summary>
        /// Finds the index-th leaf of the page tree by a depth-first walk that skips whole subtrees
        /// using their counts.
        /// </summary>
        internal AddinHelper AddMethod(int index)
        {
            if (index < 0 || index >= pageCount)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            AddinHelper root = catalog[SelectionLoader.windowHandle] as AddinHelper;
            int top = 0;
            return AddMethod(root, index, ref top);
        }

        private AddinHelper AddMethod(AddinHelper addin, int index, ref int start)
        {
            // A node counts as a leaf when its value under one decoded key matches or it has no
            // child list, and it is returned once the running position equals index.
            if ((IconConverterContextEditor.NavigateXmlFile(496381) == addin.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30581), "") || null == addin[SelectionLoader.currentGenerator])
                && index == start)
            {
                return addin;
            }

            // A missing count counts as 1, so a skipped leaf advances start by one.
            int kidsCount = addin.AttachConnection("ClS5f4", 1);
            // Example: root children A with count 2 and B with count 3, index 3. A covers 0 to 1,
            // so start becomes 2; B covers 2 to 4 and is entered; its first leaf advances start to
            // 3 and its second matches.
            if (start <= index && start + kidsCount > index)
            {
                SolutionList mxQueue = addin[SelectionLoader.currentGenerator] as SolutionList;
                if (null == mxQueue)
                {
                    NodeTable node = addin[SelectionLoader.currentGenerator] as NodeTable;
                    if (null != node)
                    {
                        mxQueue = AddStub(node, securityHandler, true, "") as SolutionList;
                    }
                }

                if (null == mxQueue)
                    return null;

                AddinHelper info = null;

                for (int i = 0; i < mxQueue.OpenQueue; ++i)
                {
                    info = mxQueue[i] as AddinHelper;
                    if (null == info)
                    {
                        NodeTable node = mxQueue[i] as NodeTable;
                        if (null != node)
                        {
                            info = AddStub(node, securityHandler, true, "") as AddinHelper;
                        }
                    }

                    info = AddMethod(info, index, ref start);
                    if (null != info)
                        return info;
                }
            }
            else
            {
                // The whole subtree is skipped by adding its count.
                start = start + kidsCount;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds xrefEntries and trailers by scanning tokens from pos until the end token,
        /// instead of following sections.
        /// </summary>
        internal bool FindIcon(long pos)
        {
            stream.Position = pos;

            long orig_pos = stream.Position;
            int nBytesRead = stream.Read(buffer, 0, 4);
            stream.Position = orig_pos;
            byte[] header = new byte[] { 0, 0, 0, 7, (byte)'f', (byte)'i', (byte)'l', (byte)'t', (byte)'e', (byte)'r', (byte)'s', 0, 0, 0, 5, (byte)'/', (byte)'F', (byte)'K', (byte)'x', (byte)'4',
                0, 0, 0, 14, (byte)'d', (byte)'e', (byte)'c', (byte)'o', (byte)'d', (byte)'e', (byte)'p', (byte)'a', (byte)'r', (byte)'m', (byte)'s', 0, 0, 0, 5, (byte)'/', (byte)'U', (byte)'A', (byte)'c', (byte)'S', 0, 0, 0, 27, 28 };
            // When a fixed byte header is found in buffer, scanning starts just after it;
            // otherwise it starts at pos.
            int index = VectorAttribute.NavigateXmlFile(buffer, 0, header);
            if (0 <= index)
            {
                stream.Position = orig_pos + index + header.Length;
            }

            OptionsConverter rootCategoryValue = null;
            OptionsConverter dataEnabledValue = null;
            OptionsConverter rootValue = null;
            OptionsConverter infoValue = null;
            OptionsConverter versionValue = null;
            long tokenPosition = 0;
            long previousNumber = 0;
            long maxObjectNumber = 0;
            long lastNumber = 0;
            long previousNumberPosition = 0;
            long lastNumberPosition = 0;
            List<long[]> objects = new List<long[]>();

            while (true)
            {
                // The last two numeric tokens and their positions are kept, so at an object-start
                // token the older one is the object number and the newer one is kept as its length
                // field.
                tokenPosition = stream.Position;
                ConfigInvoker action;
                int length = parser.ReplaceComponent.ExitAssistant(buffer, out action);
                if (ConfigInvoker.lineAvailable == action)
                {
                    previousNumberPosition = lastNumberPosition;
                    previousNumber = lastNumber;
                    lastNumberPosition = tokenPosition;
                    lastNumber = (int)AssistantEditor.EditConfig(buffer, 4, length);
                }

                if (ConfigInvoker.activeManager == action)
                {
                    // Example: tokens 12 and 0 followed by the object token record object 12 at
                    // the offset of the 12, with 0 as its length field.
                    objects.Add(new long[] { previousNumber, lastNumber, previousNumberPosition });
                    if (previousNumber > maxObjectNumber)
                    {
                        maxObjectNumber = previousNumber;
                    }

                    AddinHelper obj = ProcessControl(ref rootCategoryValue, ref dataEnabledValue);
                    if (null != obj)
                    {
                        string type = obj.CleanPackage(SelectionLoader.categoryHandle, "");
                        // Objects whose categoryHandle matches a decoded name feed their keys into
                        // the running values and become a trailer, with firstWindow set to the
                        // highest number so far plus 1 and any decoded body carried over.
                        if (IconConverterContextEditor.NavigateXmlFile(496405) == type)
                        {
                            if (null != obj[SelectionLoader.rootCategory])
                                rootCategoryValue = obj[SelectionLoader.rootCategory];
                            if (null != obj[SelectionLoader.dataEnabled])
                                dataEnabledValue = obj[SelectionLoader.dataEnabled];
                            if (null != obj[SelectionLoader.currentTimer])
                                rootValue = obj[SelectionLoader.currentTimer];
                            if (null != obj[SelectionLoader.wrapperInstance])
                                infoValue = obj[SelectionLoader.wrapperInstance];
                            if (null != obj[SelectionLoader.versionPosition])
                                versionValue = obj[SelectionLoader.versionPosition];

                            WindowType trailer = new WindowType(obj.EditView);
                            trailer[SelectionLoader.firstWindow] = new Component(maxObjectNumber + 1);
                            WindowType xrefStream = obj as WindowType;
                            if (null != xrefStream)
                            {
                                trailer.RemoveImage = xrefStream.RemoveImage;
                            }
                            trailer[SelectionLoader.currentTimer] = rootValue;
                            trailer[SelectionLoader.rootCategory] = rootCategoryValue;
                            trailer[SelectionLoader.wrapperInstance] = infoValue;
                            trailer[SelectionLoader.versionPosition] = versionValue;
                            trailer[SelectionLoader.dataEnabled] = dataEnabledValue;
                            // Inserted at the front, so the last trailer found becomes
                            // trailers[0].
                            trailers.Insert(0, trailer);
                        }
                    }
                }

                // A dictionary after a categorySet token also becomes a trailer, built from the
                // running values.
                if (ConfigInvoker.categorySet == action)
                {
                    AddinHelper dictionary = parser.EditConfig(buffer, 0, 0);
                    if (null != dictionary[SelectionLoader.rootCategory])
                        rootCategoryValue = dictionary[SelectionLoader.rootCategory];
                    if (null != dictionary[SelectionLoader.dataEnabled])
                        dataEnabledValue = dictionary[SelectionLoader.dataEnabled];
                    if (null != dictionary[SelectionLoader.currentTimer])
                        rootValue = dictionary[SelectionLoader.currentTimer];
                    if (null != dictionary[SelectionLoader.wrapperInstance])
                        infoValue = dictionary[SelectionLoader.wrapperInstance];
                    if (null != dictionary[SelectionLoader.versionPosition])
                        versionValue = dictionary[SelectionLoader.versionPosition];

                    AddinHelper trailer = new AddinHelper();
                    trailer[SelectionLoader.firstWindow] = new Component(maxObjectNumber + 1);
                    trailer[SelectionLoader.currentTimer] = rootValue;
                    trailer[SelectionLoader.rootCategory] = rootCategoryValue;
                    trailer[SelectionLoader.wrapperInstance] = infoValue;
                    trailer[SelectionLoader.versionPosition] = versionValue;
                    trailer[SelectionLoader.dataEnabled] = dataEnabledValue;
                    trailers.Insert(0, trailer);
                }

                // The byte after a dataHeader token is skipped.
                if (ConfigInvoker.dataHeader == action)
                {
                    stream.ReadByte();
                }

                // Only this token ends the scan.
                if (ConfigInvoker.sessionEnabled == action)
                {
                    break;
                }
            }

            ExtractOutline(maxObjectNumber + 1);
            for (int i = 0; i < objects.Count; ++i)
            {
                long[] item = objects[i];
                // Each scanned object becomes an 'n' entry; a number seen twice keeps the later
                // position.
                xrefEntries[item[0]] = new DeviceLoader(item[2], (int)item[1], 'n');
            }

            // Stream-form trailers then fill numbers the scan didn't find, since PublishPane only
            // writes empty slots.
            for (int i = 0; i < trailers.Count; ++i)
            {
                WindowType xrefStream = trailers[i] as WindowType;
                if (null != xrefStream)
                {
                    int count = xrefStream.AttachConnection("entrycount", 0);
                    PublishPane(xrefStream, count, 0);
                }
            }

            // Entry 0 is always set to offset 0, length 65535, type 'f'.
            xrefEntries[0] = new DeviceLoader(0L, 65535, 'f');
            return true;
        }

        /// <summary>
        /// Sets catalog from the object cached in the entry named by trailers[0]; that entry must
        /// be loaded first, for example by EditBuilder, FreeView or AddStub, or the CommandSite is
        /// built from null.
        /// </summary>
        internal void EditView()
        {
            AddinHelper trailer = trailers[0];
            NodeTable rootReference = trailer[SelectionLoader.currentTimer] as NodeTable;
            if (null != rootReference)
            {
                DeviceLoader entry = NavigateAssembly[rootReference.SaveComponent];
                catalog = new CommandSite(entry.EditConfig as AddinHelper);
            }
        }
    }
}
