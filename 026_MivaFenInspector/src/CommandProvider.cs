/*
 * Runs one pass over a ContextSite and its images, recording errors and sending most work on to
 * the ControlSet in generatorCache. NavigateDevice first copies options from a RegistryScope and a
 * string dictionary into fields, then calls RemoveEmulator. RemoveEmulator finds an
 * ImageCollection, derives a scale-and-offset layout that maps the image's rectangle onto the
 * site's rectangle, and passes both to DisposeActivator. DisposeActivator and EditStub build
 * nested DeploymentQueue objects from the fields NavigateDevice set, so NavigateDevice must run
 * before them. They attach this class's handlers with SearchConnection, run the queue, then detach
 * the handlers with FreeCommand.
 */
namespace MivaFen.Inspector
{
    internal class CommandProvider
    {
        /// <summary>
        /// Scratch AssistantSettings made in the constructor; ListConfig clears and refills it on
        /// each call and then passes it to the dispatch handlers as their settings argument.
        /// </summary>
        private AssistantSettings firstContainer;
        /// <summary>
        /// Flag worked out in NavigateDevice from the viewer test and passed to every
        /// DeploymentQueue this class builds.
        /// </summary>
        private bool activeAddress;
        /// <summary>
        /// SaveActivator value from the RegistryScope, with one lookup value swapped for another;
        /// every DeploymentQueue built here receives it.
        /// </summary>
        private int userDataDisposed;
        /// <summary>
        /// Byte buffer sized in the constructor from a lookup; every DeploymentQueue built here
        /// receives this same buffer.
        /// </summary>
        private byte[] currentNode;
        /// <summary>
        /// Starts from a lookup in the constructor and is overwritten in each NavigateDevice by a
        /// dictionary key test; DisposeActivator and SortDisk read it to decide whether
        /// OrderPackage is applied to the bounds.
        /// </summary>
        private bool addressSet;
        /// <summary>
        /// XmlFileInvoker passed to the constructor; UpdateIcon copies one entry from its
        /// SelectProcess into loaders that lack that entry.
        /// </summary>
        private XmlFileInvoker queryHeader;
        /// <summary>
        /// Integer passed to the constructor; it is exposed by PrintNetwork and stamped into every
        /// queue and error entry.
        /// </summary>
        private int addressMap;
        /// <summary>
        /// List shared with the caller; NavigateDevice appends a DialogLayout holding the exception
        /// message when it swallows a general exception.
        /// </summary>
        private System.Collections.Generic.List<DialogLayout> timer;
        /// <summary>
        /// UpdateIcon value from the RegistryScope; it is assigned to each queue's ListReference
        /// and decides whether DisposeActivator rethrows a DeploymentStream.
        /// </summary>
        private SolutionInfo managerInstance;
        private ProjectLayout previousContainer;
        private ControlSet generatorCache;
        /// <summary>
        /// Queues built by DisposeActivator are held here while they run, so ClearDomain can call
        /// DeployDockingPane on them; each is removed again after its run.
        /// </summary>
        private System.Collections.Generic.List<DeploymentQueue> userDataID;
        /// <summary>
        /// Flag set rebuilt on every NavigateDevice call and assigned to each nested queue's
        /// SearchMethod.
        /// </summary>
        private DialogSerializer handler;
        private MenuItemCollection lockAvailable;
        /// <summary>
        /// Dictionary taken from the RegistryScope's FreeCommand and passed to every queue.
        /// </summary>
        private System.Collections.Generic.Dictionary<long, object> lastColor;
        private SelectionStack managerLength;
        private QueueType valuesPosition;
        /// <summary>
        /// When true, NavigateDevice stops right after refreshing its option fields; ClearDomain
        /// writes it.
        /// </summary>
        private bool nameSet;

        /// <summary>
        /// The parameter names reuse field names but go into other fields: firstContainer is stored
        /// in queryHeader, activeAddress in addressMap and userDataDisposed in timer.
        /// </summary>
        internal CommandProvider(XmlFileInvoker firstContainer,
            int activeAddress,
            System.Collections.Generic.List<DialogLayout> userDataDisposed
        )
        {
            queryHeader = firstContainer;

            // The running-queue list starts empty, and the nameSet and addressSet flags get their
            // starting values from lookups. NavigateDevice overwrites addressSet later.
            userDataID = new System.Collections.Generic.List<DeploymentQueue>();
            nameSet = PaneScopeAspectDesigner.HideSolution(33144) != 0;
            addressSet = PaneScopeAspectDesigner.HideSolution(33148) != 0;

            addressMap = activeAddress;
            timer = userDataDisposed;
            currentNode = new byte[PaneScopeAspectDesigner.HideSolution(33152)];

            this.firstContainer = new AssistantSettings();
        }

        /// <summary>
        /// Returns the integer given to the constructor unchanged.
        /// </summary>
        internal int PrintNetwork
        {
            get { return addressMap; }
        }

        /// <summary>
        /// Resets the nameSet flag that NavigateDevice checks, then calls DeployDockingPane on each
        /// queue registered in userDataID. The loop's start index and step both come from lookups.
        /// </summary>
        internal void ClearDomain()
        {
            nameSet = PaneScopeAspectDesigner.HideSolution(32116) != 0;
            for (int a = PaneScopeAspectDesigner.HideSolution(32120); a < userDataID.Count; a += PaneScopeAspectDesigner.HideSolution(32124))
            {
                userDataID[a].DeployDockingPane();
            }
        }

        /// <summary>
        /// Entry point for one pass. The option fields and the DialogSerializer are refreshed on
        /// every call, even when nameSet makes the method return early. Errors from RemoveEmulator
        /// and EditStub are either rethrown or, for a general exception, turned into a DialogLayout
        /// entry in timer.
        /// </summary>
        internal void NavigateDevice(ContextSite firstContainer,
        ControlSet activeAddress,
        double userDataDisposed,
        double currentNode,
        RegistryScope addressSet,
        System.Collections.Generic.Dictionary<string, string> queryHeader,
        int addressMap
        )
        {
            // These copies persist after the call returns; DisposeActivator and EditStub read them
            // later when building nested queues.
            managerLength = addressSet.JoinFile;
            valuesPosition = addressSet.AllocatePane;
            lockAvailable = addressSet.DisposeActivator;
            lastColor = addressSet.FreeCommand;
            // Uses the same key lookup as handler.ReplaceConnection below, so this field and that
            // flag always agree after the call.
            this.addressSet = queryHeader.ContainsKey(ImageOptionsAspectDesigner.BuildDomain(32732));
            managerInstance = addressSet.UpdateIcon;
            // A new serializer on every call means flags from an earlier call never carry over.
            // Each flag records only whether its key is present; the dictionary's values are never
            // read.
            handler = new DialogSerializer();
            handler.Join = queryHeader.ContainsKey(ImageOptionsAspectDesigner.BuildDomain(32873));
            handler.ReplaceConnection = queryHeader.ContainsKey(ImageOptionsAspectDesigner.BuildDomain(32732));
            handler.DetachControl = queryHeader.ContainsKey(ImageOptionsAspectDesigner.BuildDomain(32906));
            handler.FormatPackage = queryHeader.ContainsKey(ImageOptionsAspectDesigner.BuildDomain(32943));
            handler.CleanEditor = queryHeader.ContainsKey(ImageOptionsAspectDesigner.BuildDomain(32968));
            handler.UncheckEmulator = queryHeader.ContainsKey(ImageOptionsAspectDesigner.BuildDomain(33007));

            // Returns only after the option fields and handler have been refreshed, so a skipped
            // pass still updates them.
            if (nameSet)
            {
                return;
            }

            // If the context is not a viewer context and SaveActivator does not exceed a lookup
            // bound, the flag is 1 only when the ControlSet is a PageTable; otherwise it comes
            // from a lookup.
            int viewerFlag = !addressSet.IsViewerContext && addressSet.SaveActivator <= PaneScopeAspectDesigner.HideSolution(32232) ? (activeAddress is PageTable ? 1 : 0) : PaneScopeAspectDesigner.HideSolution(32236);

            this.activeAddress = viewerFlag != 0;

            this.userDataDisposed = addressSet.SaveActivator;

            // One SaveActivator value is replaced by another lookup value before the field is
            // passed to the queue and to later nested queues.
            if (this.userDataDisposed == PaneScopeAspectDesigner.HideSolution(32240))
            {
                this.userDataDisposed = PaneScopeAspectDesigner.HideSolution(32244);
            }

            try
            {
                DeploymentQueue enableDisk = new DeploymentQueue(lastColor,
                    this.addressMap,
                    timer,
                    this.currentNode,
                    addressSet.JoinFile,
                    addressSet.AllocatePane,
                    this.activeAddress,
                    this.userDataDisposed
                );

                // Only the three-argument parameter list reaches RemoveEmulator; the ControlSet's
                // EditStub runs only if RemoveEmulator returns without throwing.
                RemoveEmulator(firstContainer, addressMap);

                activeAddress.EditStub();
            }
            catch (DeploymentStream)
            {
                // When UpdateIcon is zero, a lookup alone decides whether to rethrow; for any
                // other value, the exception is rethrown only when UpdateIcon equals a second
                // lookup value.
                if ((int)addressSet.UpdateIcon == 0 ? PaneScopeAspectDesigner.HideSolution(32252) != 0 : (int)addressSet.UpdateIcon == PaneScopeAspectDesigner.HideSolution(32248))
                {
                    throw;
                }
            }
            catch (IconContext)
            {
                if ((int)addressSet.UpdateIcon == PaneScopeAspectDesigner.HideSolution(32256))
                {
                    throw;
                }
            }
            catch (System.Exception cacheControl)
            {
                // A general exception is rethrown for one UpdateIcon value; otherwise it becomes
                // an error entry, and the pass ends without calling EditStub.
                if ((int)addressSet.UpdateIcon == PaneScopeAspectDesigner.HideSolution(32260))
                {
                    throw;
                }

                // The entry carries addressMap, a ToolbarEventArgs kind taken from a lookup, and
                // the exception message.
                DialogLayout instance = new DialogLayout(this.addressMap,
                    (ToolbarEventArgs)PaneScopeAspectDesigner.HideSolution(32264),
                    cacheControl.Message
                );

                timer.Add(instance);
            }
        }

        /// <summary>
        /// Finds the ImageCollection for the site. If one is found, the method also finds two
        /// rectangles, the site's from DeployFile and the image's from its address entry. It builds
        /// a layout mapping the image rectangle onto the site rectangle and hands it to
        /// DisposeActivator. If no image, no site rectangle, or no usable image rectangle is found,
        /// the method does nothing further.
        /// </summary>
        private void RemoveEmulator(ContextSite firstContainer, int activeAddress)
        {
            ImageCollection processImage = null;

            DockingPaneSite dockingSite = firstContainer as DockingPaneSite;

            if (dockingSite != null)
            {
                // ViewDeployment is taken when activeAddress equals the first lookup value and
                // ExitStub is true, or when activeAddress equals the second lookup value; every
                // other case takes EnableDisk.
                StoreOptions designeradapter = (activeAddress == PaneScopeAspectDesigner.HideSolution(32268) ? dockingSite.ExitStub : activeAddress == PaneScopeAspectDesigner.HideSolution(32272)) ? dockingSite.ViewDeployment : dockingSite.EnableDisk;

                if (designeradapter != null)
                {
                    processImage = designeradapter.SelectProcess as ImageCollection;
                }
            }
            else if (firstContainer.PrintResource != null)
            {
                processImage = firstContainer.PrintResource.SelectProcess as ImageCollection;
            }

            // A second attempt is made only when the first found nothing on a site that is not a
            // docking site and InsertContext exists; for other sites a lookup decides.
            if (processImage == null && dockingSite == null ? firstContainer.InsertContext != null : PaneScopeAspectDesigner.HideSolution(32276) != 0)
            {
                PackageStack packageCount = firstContainer.InsertContext;

                // When both PackageStack values exceed their bounds, SortLine is called and
                // PrintResource is read again, because that call can give it an image.
                if (packageCount.SplitBookmark > PaneScopeAspectDesigner.ReduceAspect(32280) ? packageCount.Join > PaneScopeAspectDesigner.ReduceAspect(32288) : PaneScopeAspectDesigner.HideSolution(32296) != 0)
                {
                    firstContainer.SortLine(PaneScopeAspectDesigner.HideSolution(32300) != 0);

                    if (firstContainer.PrintResource != null)
                    {
                        processImage = firstContainer.PrintResource.SelectProcess as ImageCollection;
                    }
                }
            }

            if (processImage != null)
            {
                // The site's rectangle is read as four numbers; the indexes passed to
                // IncreaseDevice come from lookups.
                QueueOptions userData = firstContainer.DeployFile[SolutionEventArgs.timerHandle] as QueueOptions;

                if (userData != null)
                {
                    double leftX = userData.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32304)),
                        leftY = userData.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32308)),
                        rightX = userData.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32312)),
                        rightY = userData.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32316));

                    double lowerX,
                    lowerY;

                    // Normalises the corners so that left is not greater than right. For example,
                    // leftX 300 and rightX 100 become 100 and 300, giving deltaX 200; the Y pair
                    // is handled the same way.
                    if (rightX < leftX)
                    {
                        lowerX = rightX;
                        rightX = leftX;
                        leftX = lowerX;
                    }

                    if (rightY < leftY)
                    {
                        lowerY = rightY;
                        rightY = leftY;
                        leftY = lowerY;
                    }

                    double deltaX = rightX - leftX,
                        deltaY = rightY - leftY;

                    // The image's own rectangle comes from its address entry; without it no layout
                    // is built.
                    QueueOptions deployProject = processImage[SolutionEventArgs.address] as QueueOptions;

                    // Requires that both extents differ from a lookup value and that each is below
                    // a bound. When deployProject is missing or a test fails, a lookup decides
                    // whether to continue.
                    if ((deployProject != null && deltaX != PaneScopeAspectDesigner.ReduceAspect(32320) && deltaY != PaneScopeAspectDesigner.ReduceAspect(32328) && deltaX < PaneScopeAspectDesigner.ReduceAspect(32336)) ? deltaY < PaneScopeAspectDesigner.ReduceAspect(32344) : PaneScopeAspectDesigner.HideSolution(32352) != 0)
                    {
                        // The array's size and slot indexes all come from lookups; the four reads
                        // fill it with the image rectangle's coordinates.
                        double[]
                        raesBase = new double[PaneScopeAspectDesigner.HideSolution(32356)];

                        raesBase[PaneScopeAspectDesigner.HideSolution(32360)] = deployProject.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32364));
                        raesBase[PaneScopeAspectDesigner.HideSolution(32368)] = deployProject.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32372));
                        raesBase[PaneScopeAspectDesigner.HideSolution(32376)] = deployProject.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32380));
                        raesBase[PaneScopeAspectDesigner.HideSolution(32384)] = deployProject.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(32388));

                        double tempSwap;

                        // Two conditional swaps order pairs of entries, the same way the corners
                        // were ordered above; lookups choose which slots are compared.
                        if (raesBase[PaneScopeAspectDesigner.HideSolution(32392)] < raesBase[PaneScopeAspectDesigner.HideSolution(32396)])
                        {
                            tempSwap = raesBase[PaneScopeAspectDesigner.HideSolution(32400)];
                            raesBase[PaneScopeAspectDesigner.HideSolution(32404)] = raesBase[PaneScopeAspectDesigner.HideSolution(32408)];
                            raesBase[PaneScopeAspectDesigner.HideSolution(32412)] = tempSwap;
                        }

                        if (raesBase[PaneScopeAspectDesigner.HideSolution(32416)] < raesBase[PaneScopeAspectDesigner.HideSolution(32420)])
                        {
                            tempSwap = raesBase[PaneScopeAspectDesigner.HideSolution(32424)];
                            raesBase[PaneScopeAspectDesigner.HideSolution(32428)] = raesBase[PaneScopeAspectDesigner.HideSolution(32432)];
                            raesBase[PaneScopeAspectDesigner.HideSolution(32436)] = tempSwap;
                        }

                        QueueOptions raeBase = processImage[SolutionEventArgs.childTimer] as QueueOptions;

                        // Uses the layout stored in the image's childTimer entry when there is
                        // one, or a new default ProjectLayout, and applies it to the image
                        // rectangle with OrderPackage before the scales are taken.
                        ProjectLayout queryImage = raeBase != null ? ResourceEventArgs.HideSolution(raeBase) : new ProjectLayout();

                        ResourceEventArgs.OrderPackage(queryImage, raesBase);

                        // Each scale is the site extent divided by the image extent. For example,
                        // deltaX 200 over an image span of 100 gives 2. When the two entries are
                        // equal, a lookup constant is used instead, which avoids a division by
                        // zero.
                        double x0RatioPPI = raesBase[PaneScopeAspectDesigner.HideSolution(32440)] == raesBase[PaneScopeAspectDesigner.HideSolution(32444)] ? PaneScopeAspectDesigner.ReduceAspect(32456) : deltaX / (raesBase[PaneScopeAspectDesigner.HideSolution(32448)] - raesBase[PaneScopeAspectDesigner.HideSolution(32452)]),
                            y0RatioPpi = raesBase[PaneScopeAspectDesigner.HideSolution(32464)] == raesBase[PaneScopeAspectDesigner.HideSolution(32468)] ? PaneScopeAspectDesigner.ReduceAspect(32480) : deltaY / (raesBase[PaneScopeAspectDesigner.HideSolution(32472)] - raesBase[PaneScopeAspectDesigner.HideSolution(32476)]);

                        // The offset makes scale times the image corner land on the site corner.
                        // For example, leftX 100, image corner 10 and scale 2 give 100 − 20 = 80,
                        // and 2 × 10 + 80 = 100.
                        double xOffset = leftX - raesBase[PaneScopeAspectDesigner.HideSolution(32488)] * x0RatioPPI,
                            yOffset = leftY - raesBase[PaneScopeAspectDesigner.HideSolution(32492)] * y0RatioPpi;

                        DirectoryLoader inference = new DirectoryLoader();

                        // The six values go in the order X scale, two lookup constants, Y scale, X
                        // offset, Y offset.
                        inference.DeleteDisk = new ProjectLayout(x0RatioPPI,
                            PaneScopeAspectDesigner.ReduceAspect(32496),
                            PaneScopeAspectDesigner.ReduceAspect(32504),
                            y0RatioPpi,
                            xOffset,
                            yOffset
                        );

                        DisposeActivator(processImage,
                            inference,
                            PaneScopeAspectDesigner.HideSolution(32512) != 0
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Attaches fourteen handlers of this class to the queue's events. FreeCommand detaches the
        /// same fourteen. Calling this twice without FreeCommand in between would make each handler
        /// run twice per event.
        /// </summary>
        private void SearchConnection(DeploymentQueue firstContainer)
        {
            firstContainer.childId += AllocatePane;

            firstContainer.variableInstance += SortActivator;

            firstContainer.timerID += ChangeNetwork;

            firstContainer.versionToken += DisconnectXmlFile;

            firstContainer.reasonInstance += InsertProject;

            firstContainer.userDataCount += FindBuilder;

            firstContainer.reasonHeader += PublishServer;

            firstContainer.log += GenerateResource;

            firstContainer.rootUserData += SortDisk;

            firstContainer.lockDisposed += SearchAction;

            firstContainer.generatorCollection += QuoteView;

            firstContainer.containerHandle += DisposeActivator;

            firstContainer.currentLog += EditStub;

            firstContainer.cancelCache += ListConfig;
        }

        /// <summary>
        /// Must be called with the same queue after its run; otherwise the queue keeps references
        /// to this instance's handlers.
        /// </summary>
        private void FreeCommand(DeploymentQueue firstContainer)
        {
            firstContainer.childId -= AllocatePane;

            firstContainer.variableInstance -= SortActivator;

            firstContainer.timerID -= ChangeNetwork;

            firstContainer.versionToken -= DisconnectXmlFile;

            firstContainer.reasonInstance -= InsertProject;

            firstContainer.userDataCount -= FindBuilder;

            firstContainer.reasonHeader -= PublishServer;

            firstContainer.log -= GenerateResource;

            firstContainer.rootUserData -= SortDisk;

            firstContainer.lockDisposed -= SearchAction;

            firstContainer.generatorCollection -= QuoteView;

            firstContainer.containerHandle -= DisposeActivator;

            firstContainer.currentLog -= EditStub;

            firstContainer.cancelCache -= ListConfig;
        }

        /// <summary>
        /// These three handlers pass the loader straight to generatorCache; DisposeActivator calls
        /// AllocatePane and SortActivator in pairs around a nested queue run.
        /// </summary>
        private void AllocatePane(DirectoryLoader firstContainer)
        {
            generatorCache.EnablePage(firstContainer);
        }

        private void SortActivator(DirectoryLoader firstContainer)
        {
            generatorCache.PrintNetwork(firstContainer);
        }

        private void ChangeNetwork(DirectoryLoader firstContainer)
        {
            generatorCache.CopyConfig(firstContainer);
        }

        /// <summary>
        /// Handles the IncreaseDevice/CheckDisk side of a loader. Nothing happens when
        /// IncreaseDevice is null. The userDataDisposed flag reaches only the RemoveEmulator
        /// fallback.
        /// </summary>
        private void DisconnectXmlFile(AssistantSettings firstContainer, DirectoryLoader activeAddress, bool userDataDisposed)
        {
            if (activeAddress.IncreaseDevice != null)
            {

                // When SortDisk equals the lookup value, the shape path runs only if CheckDisk
                // exists; for other values a lookup decides. When this test fails,
                // generatorCache's RemoveEmulator runs instead.
                if ((int)activeAddress.IncreaseDevice.SortDisk == PaneScopeAspectDesigner.HideSolution(32516) ? activeAddress.CheckDisk != null : PaneScopeAspectDesigner.HideSolution(32520) != 0)
                {
                    int searchMethod;

                    // Both branches run the same EnablePage, NavigateDevice, SearchMethod
                    // decrement and PrintNetwork sequence. They differ only in the middle call:
                    // SearchConnection on the shape's UncheckEmulator when there is one, otherwise
                    // DisconnectXmlFile with previousContainer.
                    if (activeAddress.CheckDisk.UncheckEmulator != null)
                    {
                        generatorCache.EnablePage(activeAddress);

                        generatorCache.NavigateDevice(firstContainer, activeAddress);

                        generatorCache.SearchConnection(activeAddress.CheckDisk.UncheckEmulator,
                            activeAddress,
                            PaneScopeAspectDesigner.HideSolution(32524) != 0,
                            PaneScopeAspectDesigner.HideSolution(32528) != 0
                        );

                        searchMethod = activeAddress.SearchMethod;
                        // SearchMethod is lowered by a lookup amount before PrintNetwork, which
                        // closes the EnablePage opened above.
                        activeAddress.SearchMethod = searchMethod - PaneScopeAspectDesigner.HideSolution(32532);

                        generatorCache.PrintNetwork(activeAddress);
                    }
                    else
                    {
                        generatorCache.EnablePage(activeAddress);

                        generatorCache.NavigateDevice(firstContainer, activeAddress);

                        generatorCache.DisconnectXmlFile(firstContainer, activeAddress, previousContainer, PaneScopeAspectDesigner.HideSolution(32536) != 0);

                        searchMethod = activeAddress.SearchMethod;
                        activeAddress.SearchMethod = searchMethod - PaneScopeAspectDesigner.HideSolution(32540);

                        generatorCache.PrintNetwork(activeAddress);
                    }
                }
                else
                {
                    generatorCache.RemoveEmulator(firstContainer, activeAddress, userDataDisposed);
                }
            }
        }

        /// <summary>
        /// Mirrors DisconnectXmlFile for the DisconnectDirectory/ShowBookmark side. It calls
        /// Allocate instead of NavigateDevice, passes currentNode through, and falls back to
        /// generatorCache.ClearDomain.
        /// </summary>
        private void InsertProject(AssistantSettings firstContainer, DirectoryLoader activeAddress, ConnectionDesigner userDataDisposed, bool currentNode)
        {
            if (activeAddress.DisconnectDirectory != null)
            {
                if ((int)activeAddress.DisconnectDirectory.SortDisk == PaneScopeAspectDesigner.HideSolution(32544) ? activeAddress.ShowBookmark != null : PaneScopeAspectDesigner.HideSolution(32548) != 0)
                {
                    if (activeAddress.ShowBookmark.UncheckEmulator != null)
                    {
                        generatorCache.EnablePage(activeAddress);

                        generatorCache.Allocate(firstContainer, activeAddress, userDataDisposed, currentNode);

                        generatorCache.SearchConnection(activeAddress.ShowBookmark.UncheckEmulator,
                            activeAddress,
                            currentNode,
                            PaneScopeAspectDesigner.HideSolution(32552) != 0
                        );

                        activeAddress.SearchMethod = activeAddress.SearchMethod - PaneScopeAspectDesigner.HideSolution(32556);

                        generatorCache.PrintNetwork(activeAddress);
                    }
                    else
                    {
                        generatorCache.EnablePage(activeAddress);

                        generatorCache.Allocate(firstContainer, activeAddress, userDataDisposed, currentNode);

                        generatorCache.DisconnectXmlFile(firstContainer, activeAddress, previousContainer, currentNode);

                        activeAddress.SearchMethod = activeAddress.SearchMethod - PaneScopeAspectDesigner.HideSolution(32560);

                        generatorCache.PrintNetwork(activeAddress);
                    }
                }
                else
                {
                    generatorCache.ClearDomain(firstContainer, activeAddress, userDataDisposed, currentNode);
                }
            }
        }

        /// <summary>
        /// Runs InsertProject, then DisconnectXmlFile. DisconnectToolbar is saved first and may be
        /// replaced for the second call when UpdatePage equals one lookup value. It is put back
        /// afterwards when UpdatePage equals another; if the two tests disagree, the replaced value
        /// stays.
        /// </summary>
        private void FindBuilder(AssistantSettings firstContainer, DirectoryLoader activeAddress, ConnectionDesigner userDataDisposed, bool currentNode)
        {
            InsertProject(firstContainer, activeAddress, userDataDisposed, currentNode);

            double currentRatio = activeAddress.DisconnectToolbar;

            if (activeAddress.UpdatePage == PaneScopeAspectDesigner.ReduceAspect(32564))
            {
                activeAddress.DisconnectToolbar = PaneScopeAspectDesigner.ReduceAspect(32572);
            }

            DisconnectXmlFile(firstContainer, activeAddress, currentNode);

            if (activeAddress.UpdatePage == PaneScopeAspectDesigner.ReduceAspect(32580))
            {
                activeAddress.DisconnectToolbar = currentRatio;
            }
        }

        /// <summary>
        /// Calls PrintNetwork on the settings before Allocate on generatorCache; ListConfig and
        /// DisposeActivator depend on this order.
        /// </summary>
        private void PublishServer(AssistantSettings firstContainer, DirectoryLoader activeAddress, ConnectionDesigner userDataDisposed, bool currentNode)
        {
            firstContainer.PrintNetwork();

            generatorCache.Allocate(firstContainer, activeAddress, userDataDisposed, currentNode);
        }

        /// <summary>
        /// These three handlers only forward their arguments to generatorCache; GenerateResource
        /// adds two flags from lookups.
        /// </summary>
        private void GenerateResource(StoreManager firstContainer, DirectoryLoader activeAddress)
        {
            generatorCache.SearchConnection(firstContainer, activeAddress, PaneScopeAspectDesigner.HideSolution(32588) != 0, PaneScopeAspectDesigner.HideSolution(32592) != 0);
        }

        private void SearchAction(PartitionInfo firstContainer, DirectoryLoader activeAddress)
        {
            generatorCache.FreeCommand(firstContainer, activeAddress);
        }

        private void QuoteView(PartitionInfo firstContainer, DirectoryLoader activeAddress)
        {
            generatorCache.AllocatePane(firstContainer, activeAddress);
        }

        /// <summary>
        /// Runs one image through a nested DeploymentQueue. It combines the loader's layout with
        /// the image's own TestQueue layout and reads the image bounds. It may apply OrderPackage
        /// and JoinFile, then brackets the queue run with AllocatePane/SortActivator and
        /// PublishServer. Returns early when the bounds equal a lookup-defined box or fail the
        /// length test.
        /// </summary>
        private void DisposeActivator(ImageCollection firstContainer, DirectoryLoader activeAddress, bool userDataDisposed)
        {
            // Works on a copy so the caller's DeleteDisk is not changed by GenerateForm or
            // OrderPackage.
            ProjectLayout raeDevicePixelRatioCache = new ProjectLayout(activeAddress.DeleteDisk);

            ActionType raesParts = new ActionType(firstContainer);

            ProjectLayout projectCache = raesParts.TestQueue;

            if (projectCache != null)
            {
                raeDevicePixelRatioCache.GenerateForm(projectCache, PaneScopeAspectDesigner.HideSolution(32596) != 0);
            }

            // The nested run uses a new loader copy carrying the combined layout, so the caller's
            // loader keeps its own state.
            DirectoryLoader possible = new DirectoryLoader(activeAddress);

            possible.AttachAspect = PaneScopeAspectDesigner.HideSolution(32600) != 0;
            possible.DeleteDisk = raeDevicePixelRatioCache;
            possible.DisposeDirectory = ImageOptionsAspectDesigner.BuildDomain(33040);

            QueueOptions leftActionCount = firstContainer[SolutionEventArgs.address] as QueueOptions;

            if (leftActionCount != null)
            {
                double[] originBound = PackageTable.BuildDomain(leftActionCount);

                // Stops when all four bound entries match their lookup constants; if the first
                // does not, a lookup decides instead.
                if ((originBound[PaneScopeAspectDesigner.HideSolution(32604)] == PaneScopeAspectDesigner.ReduceAspect(32608) && originBound[PaneScopeAspectDesigner.HideSolution(32616)] == PaneScopeAspectDesigner.ReduceAspect(32620) && originBound[PaneScopeAspectDesigner.HideSolution(32628)] == PaneScopeAspectDesigner.ReduceAspect(32632)) ? originBound[PaneScopeAspectDesigner.HideSolution(32640)] == PaneScopeAspectDesigner.ReduceAspect(32644) : PaneScopeAspectDesigner.HideSolution(32652) != 0)
                {
                    return;
                }

                // The lookup result is compared with the outcome of the length test, so a lookup
                // decides whether short or long arrays are processed.
                if ((originBound.Length < PaneScopeAspectDesigner.HideSolution(32656) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(32660))
                {
                    AssistantSettings processes = new MethodInfo(originBound);

                    // OrderPackage is applied to the combined layout only when GeneratePage is
                    // zero with a BuildDialog present (or a lookup says so), and addressSet
                    // matches the lookup.
                    if ((int)activeAddress.GeneratePage == 0 ? activeAddress.BuildDialog != null : PaneScopeAspectDesigner.HideSolution(32664) != 0)
                    {
                        if ((addressSet ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(32668))
                        {
                            ResourceEventArgs.OrderPackage(raeDevicePixelRatioCache, originBound);
                        }
                    }

                    // When the image has a ViewInfo renderer, the bounds may be transformed and
                    // JoinFile passes them on; the same renderer is handed to SaveActivator after
                    // the run.
                    ViewInfo devicePixelRatioCache = raesParts.RebuildNetwork as ViewInfo;

                    if (devicePixelRatioCache != null)
                    {
                        if ((int)activeAddress.GeneratePage == 0 ? (addressSet ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(32672) : PaneScopeAspectDesigner.HideSolution(32676) != 0)
                        {
                            ResourceEventArgs.OrderPackage(raeDevicePixelRatioCache, originBound);
                        }

                        JoinFile(originBound, possible, devicePixelRatioCache);
                    }

                    AllocatePane(possible);

                    // Read back after AllocatePane, so the local layout follows whatever
                    // DeleteDisk holds after generatorCache has seen the loader.
                    raeDevicePixelRatioCache = possible.DeleteDisk;

                    PublishServer(processes, possible, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(32680), PaneScopeAspectDesigner.HideSolution(32684) != 0);

                    // Built from the fields NavigateDevice last stored; calling this method before
                    // NavigateDevice would give the queue their initial values.
                    DeploymentQueue component = new DeploymentQueue(possible,
                        lastColor,
                        addressMap,
                        timer,
                        currentNode,
                        managerLength,
                        valuesPosition,
                        this.activeAddress,
                        this.userDataDisposed
                    );

                    component.ListReference = managerInstance;

                    component.lastTimer = lockAvailable;

                    component.EditSelection = new ActionType(firstContainer);

                    component.SearchMethod = handler;

                    // Registered before the run so ClearDomain can reach the queue while
                    // UpdateControl is in progress.
                    userDataID.Add(component);

                    SearchConnection(component);

                    // Only DeploymentStream is caught. When it is swallowed, the cleanup below
                    // still runs; a rethrow or any other exception leaves before ToggleAspect,
                    // FreeCommand and the removal.
                    try
                    {
                        component.UpdateControl(firstContainer.SearchMemory, PaneScopeAspectDesigner.HideSolution(32688) != 0, PaneScopeAspectDesigner.HideSolution(32692) != 0
                        );
                    }
                    catch (DeploymentStream)
                    {
                        // When managerInstance is zero, a lookup decides whether to rethrow;
                        // otherwise it is compared with another lookup value.
                        if ((int)managerInstance == 0 ? PaneScopeAspectDesigner.HideSolution(32700) != 0 : (int)managerInstance == PaneScopeAspectDesigner.HideSolution(32696))
                        {
                            throw;
                        }
                    }

                    component.ToggleAspect();

                    FreeCommand(component);

                    bool removed = userDataID.Remove(component);
                    // Closes the AllocatePane call made before the queue run.
                    SortActivator(possible);

                    if (devicePixelRatioCache != null)
                    {
                        SaveActivator(activeAddress, devicePixelRatioCache);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a loader with a BuildDialog. It runs generatorCache.InsertProject with bounds
        /// from the dialog's image, then re-renders that image through DisposeActivator with a copy
        /// of the loader that has no dialog. generatorCache.PublishServer runs in every case.
        /// </summary>
        private void SortDisk(DirectoryLoader firstContainer)
        {
            if (firstContainer.BuildDialog != null)
            {
                QueueOptions cachedOriginBound = firstContainer.BuildDialog.ReplaceConnection.SelectProcess[SolutionEventArgs.address] as QueueOptions;
                double[] originBound = PackageTable.BuildDomain(cachedOriginBound);
                // The combined layout starts as a copy; queryImage keeps the original so
                // DeleteDisk can be restored after generatorCache sees it.
                ProjectLayout raeDevicePixelRatioCache = new ProjectLayout(firstContainer.DeleteDisk), queryImage = firstContainer.DeleteDisk;

                if (firstContainer.BuildDialog.ReplaceConnection.TestQueue != null)
                {
                    raeDevicePixelRatioCache.GenerateForm(firstContainer.BuildDialog.ReplaceConnection.TestQueue,
                        PaneScopeAspectDesigner.HideSolution(32704) != 0
                    );
                }

                // When addressSet matches the lookup, the bounds are transformed by both layouts
                // in place. Otherwise the loader temporarily carries the combined layout instead.
                if ((addressSet ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(32708))
                {
                    ResourceEventArgs.OrderPackage(raeDevicePixelRatioCache, originBound);
                    ResourceEventArgs.OrderPackage(previousContainer, originBound);
                }
                else
                {
                    firstContainer.DeleteDisk = raeDevicePixelRatioCache;
                }

                generatorCache.InsertProject(originBound, firstContainer);

                // Restores the original layout whichever branch ran above.
                firstContainer.DeleteDisk = queryImage;

                DirectoryLoader raeDevicePixelRatio = new DirectoryLoader(firstContainer);

                // BuildDialog is cleared on the copy, so a SortDisk call on this copy takes only
                // the final PublishServer step. The page mode and two numeric fields are set from
                // lookups.
                raeDevicePixelRatio.BuildDialog = null;

                raeDevicePixelRatio.GeneratePage = (global::MivaFen.Graphics.PdfBlendMode)PaneScopeAspectDesigner.HideSolution(32712);
                raeDevicePixelRatio.RemoveAction = PaneScopeAspectDesigner.ReduceAspect(32716);
                raeDevicePixelRatio.FindEmulator = PaneScopeAspectDesigner.ReduceAspect(32724);

                // The dialog image's renderer is cleared for the nested DisposeActivator call and
                // restored right after it.
                PageEditor currentRenderer = firstContainer.BuildDialog.ReplaceConnection.RebuildNetwork;

                firstContainer.BuildDialog.ReplaceConnection.RebuildNetwork = null;

                DisposeActivator(firstContainer.BuildDialog.ReplaceConnection.SelectProcess as ImageCollection,
                    raeDevicePixelRatio,
                    PaneScopeAspectDesigner.HideSolution(32732) != 0
                );

                firstContainer.BuildDialog.ReplaceConnection.RebuildNetwork = currentRenderer;

                generatorCache.FindBuilder(firstContainer);
            }

            generatorCache.PublishServer(firstContainer);
        }

        /// <summary>
        /// NavigateIcon and CheckTeltanex forward to generatorCache; EditStub calls them around its
        /// nested queue run.
        /// </summary>
        private void NavigateIcon(LineHelper firstContainer, DirectoryLoader activeAddress)
        {
            generatorCache.SortActivator(firstContainer, activeAddress);
        }

        private void CheckTeltanex(LineHelper firstContainer)
        {
            generatorCache.ChangeNetwork(firstContainer);
        }

        /// <summary>
        /// Builds a LineHelper shape from numeric entries of the QueueType when its kind matches a
        /// lookup value. It may run the shape's own content through a nested queue. It stores the
        /// shape on the loader's CheckDisk or ShowBookmark side, chosen by userDataDisposed. It may
        /// also derive BuildFile from three bytes.
        /// </summary>
        private void EditStub(QueueType firstContainer, DirectoryLoader activeAddress, bool userDataDisposed)
        {
            // DetachDisk reads a named number with a fallback; the result is truncated to int
            // before the comparison.
            int isVector = (int)firstContainer.DetachDisk(SolutionEventArgs.nameLength, PaneScopeAspectDesigner.ReduceAspect(32736));

            if (isVector == PaneScopeAspectDesigner.HideSolution(32744))
            {
                ActionQueue behaviorBase = null;

                int displayKind = (int)firstContainer.DetachDisk(SolutionEventArgs.childManager, PaneScopeAspectDesigner.ReduceAspect(32748));

                // displayKind picks VectorProvider or ActivityLayout, each built from two lookup
                // constants. It is checked again near the end to decide the byte step.
                if (displayKind == PaneScopeAspectDesigner.HideSolution(32756))
                {
                    behaviorBase = new VectorProvider(PaneScopeAspectDesigner.ReduceAspect(32760), PaneScopeAspectDesigner.ReduceAspect(32768));
                }
                else
                {
                    behaviorBase = new ActivityLayout(PaneScopeAspectDesigner.ReduceAspect(32776), PaneScopeAspectDesigner.ReduceAspect(32784));
                }

                behaviorBase.Join = new ActionType(firstContainer as ImageCollection);

                LineHelper updatedShape = new LineHelper();

                updatedShape.IncreaseDatabase = firstContainer.DetachDisk(SolutionEventArgs.childUri, PaneScopeAspectDesigner.ReduceAspect(32792));

                updatedShape.DeployProject = firstContainer.DetachDisk(SolutionEventArgs.queryList, PaneScopeAspectDesigner.ReduceAspect(32800));

                // Default values are used when there is no childTimer entry. Only two slots are
                // written, so the other slots read below stay at 0.0.
                double[] bookmarkValues = new double[PaneScopeAspectDesigner.HideSolution(32808)];
                bookmarkValues[PaneScopeAspectDesigner.HideSolution(32812)] = PaneScopeAspectDesigner.ReduceAspect(32816);
                bookmarkValues[PaneScopeAspectDesigner.HideSolution(32824)] = PaneScopeAspectDesigner.ReduceAspect(32828);

                QueueOptions timerImage = firstContainer[SolutionEventArgs.childTimer] as QueueOptions;

                if (timerImage != null)
                {
                    bookmarkValues = PackageTable.BuildDomain(timerImage);
                }

                // Six entries become the shape's layout, whether they come from the defaults or
                // from the childTimer values.
                updatedShape.InsertBookmark = new ProjectLayout(bookmarkValues[PaneScopeAspectDesigner.HideSolution(32836)],
                    bookmarkValues[PaneScopeAspectDesigner.HideSolution(32840)],
                    bookmarkValues[PaneScopeAspectDesigner.HideSolution(32844)],
                    bookmarkValues[PaneScopeAspectDesigner.HideSolution(32848)],
                    bookmarkValues[PaneScopeAspectDesigner.HideSolution(32852)],
                    bookmarkValues[PaneScopeAspectDesigner.HideSolution(32856)]
                );

                DirectoryLoader raesDeviceWrapper = new DirectoryLoader();

                // The wrapper loader gets a copy, so later changes to the wrapper's layout do not
                // reach the shape's InsertBookmark.
                raesDeviceWrapper.DeleteDisk = new ProjectLayout(updatedShape.InsertBookmark);

                QueueOptions childHandle = firstContainer[SolutionEventArgs.address] as QueueOptions;

                // The nested run happens only when there are address bounds and they pass the
                // length test. Unlike DisposeActivator, this queue is never added to userDataID,
                // so ClearDomain does not reach it.
                if (childHandle != null)
                {
                    double[] bound = PackageTable.BuildDomain(childHandle);
                    if ((bound.Length < PaneScopeAspectDesigner.HideSolution(32860) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(32864))
                    {
                        updatedShape.ReplaceConnection = bound;

                        NavigateIcon(updatedShape, raesDeviceWrapper);

                        // Uses a SelectionStack from a lookup in place of managerLength; every
                        // other argument matches the queues built in DisposeActivator.
                        DeploymentQueue queryManager = new DeploymentQueue(raesDeviceWrapper,
                            lastColor,
                            addressMap,
                            timer,
                            currentNode,
                            (SelectionStack)PaneScopeAspectDesigner.HideSolution(32868),
                            valuesPosition,
                            this.activeAddress,
                            this.userDataDisposed
                        );

                        queryManager.EditSelection = behaviorBase.Join;
                        queryManager.SearchMethod = handler;
                        queryManager.ListReference = managerInstance;

                        SearchConnection(queryManager);

                        // No exception is caught here. A throw leaves the queue's handlers
                        // attached, skips CheckTeltanex, and reaches the catch blocks in
                        // NavigateDevice when called from there.
                        queryManager.UpdateControl((firstContainer as ImageCollection).SearchMemory,
                            PaneScopeAspectDesigner.HideSolution(32872) != 0,
                            PaneScopeAspectDesigner.HideSolution(32876) != 0
                        );

                        FreeCommand(queryManager);

                        CheckTeltanex(updatedShape);
                    }
                }

                double[] ratioCache;

                OptionsInfo ratioEmulator;

                // True selects the CopyAddin/CheckDisk/IncreaseDevice side that DisconnectXmlFile
                // tests; false selects the OpenDeployment/ShowBookmark/DisconnectDirectory side
                // that InsertProject tests.
                if (userDataDisposed)
                {
                    ratioCache = activeAddress.CopyAddin;

                    activeAddress.CheckDisk = updatedShape;

                    ratioEmulator = activeAddress.IncreaseDevice as OptionsInfo;
                }
                else
                {
                    ratioCache = activeAddress.OpenDeployment;

                    activeAddress.ShowBookmark = updatedShape;

                    ratioEmulator = activeAddress.DisconnectDirectory as OptionsInfo;
                }

                if (displayKind == PaneScopeAspectDesigner.HideSolution(32880))
                {
                    ImageAttribute entries = null;

                    QueueOptions timer = ratioEmulator.DisposeActivator as QueueOptions;

                    // Continues only when the emulator's DisposeActivator is a QueueOptions with
                    // more than a lookup count of entries and the entry at a lookup index is an
                    // ImageList; otherwise a lookup decides.
                    if ((timer != null && timer.AttachAspect > PaneScopeAspectDesigner.HideSolution(32884)) ? timer[PaneScopeAspectDesigner.HideSolution(32888)] is ImageList : PaneScopeAspectDesigner.HideSolution(32892) != 0)
                    {
                        string bitmap = (timer[PaneScopeAspectDesigner.HideSolution(32896)] as ImageList).DisconnectToolbar;

                        // The ImageList's name picks one of three ImageAttribute types; any other
                        // name leaves entries null and BuildFile unchanged.
                        if (bitmap == ImageOptionsAspectDesigner.BuildDomain(21495))
                        {
                            entries = new DockingPaneList();
                        }
                        else if (bitmap == ImageOptionsAspectDesigner.BuildDomain(21516))
                        {
                            entries = new DeploymentSettings();
                        }
                        else if (bitmap == ImageOptionsAspectDesigner.BuildDomain(21472))
                        {
                            entries = new IconEventArgs();
                        }

                        if (entries != null)
                        {
                            byte[] font = new byte[PaneScopeAspectDesigner.HideSolution(32900)];

                            // Converts the ratio values into the byte buffer; the buffer size and
                            // the two extra arguments come from lookups.
                            entries.Allocate(ratioCache,
                                PaneScopeAspectDesigner.HideSolution(32904),
                                font,
                                PaneScopeAspectDesigner.HideSolution(32908)
                            );

                            // Three buffer bytes are shifted by lookup amounts and added to a
                            // lookup base to form one integer.
                            updatedShape.BuildFile = PaneScopeAspectDesigner.HideSolution(32912) + (font[PaneScopeAspectDesigner.HideSolution(32916)] << PaneScopeAspectDesigner.HideSolution(32920)) + (font[PaneScopeAspectDesigner.HideSolution(32924)] << PaneScopeAspectDesigner.HideSolution(32928)) + font[PaneScopeAspectDesigner.HideSolution(32932)];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the scratch settings from the loader's BatchBuildDeployment entries. It first
        /// sends on any pending DeleteProject, then dispatches on ProcessImage to a mix of
        /// InsertProject, DisconnectXmlFile and PublishServer. Loaders whose RegisterStore matches
        /// a lookup value go to UpdateIcon instead.
        /// </summary>
        private void ListConfig(DirectoryLoader firstContainer)
        {
            if ((int)firstContainer.DisposeOutline.AllocatePane.ToggleResource.RegisterStore == PaneScopeAspectDesigner.HideSolution(32936))
            {
                UpdateIcon(firstContainer);
            }
            else
            {
                ProjectLayout shape = null;

                this.firstContainer.ClearDomain();

                int storesCount = PaneScopeAspectDesigner.HideSolution(32940);

                for (int a = PaneScopeAspectDesigner.HideSolution(32944); a < firstContainer.BatchBuildDeployment.Count; a += PaneScopeAspectDesigner.HideSolution(32956))
                {
                    // Each entry starts a new shape from DeployPartition, and that same shape
                    // object is used for every inner item of the entry.
                    shape = new ProjectLayout(firstContainer.DeployPartition);

                    shape.DetachControl = firstContainer.BatchBuildDeployment[a].Join;

                    shape.FormatPackage = firstContainer.BatchBuildDeployment[a].ToggleResource;

                    if (firstContainer.BatchBuildDeployment[a].ReduceAspect != null)
                    {
                        for (int b = PaneScopeAspectDesigner.HideSolution(32948); b < firstContainer.BatchBuildDeployment[a].ReduceAspect.BuildDomain.Count; b += PaneScopeAspectDesigner.HideSolution(32952))
                        {
                            this.firstContainer.SortActivator(shape.DetachControl, shape.FormatPackage);

                            // HideTreeNode receives the JoinFile count read just before EnablePage
                            // adds the item.
                            storesCount = this.firstContainer.JoinFile;

                            this.firstContainer.EnablePage(firstContainer.BatchBuildDeployment[a].ReduceAspect.BuildDomain[b]);

                            this.firstContainer.HideTreeNode(shape, storesCount);

                            this.firstContainer.PrintNetwork();
                        }
                    }
                }

                // Runs once after all entries are added, before the settings are used below.
                this.firstContainer.SearchConnection();

                // A pending DeleteProject is published and cleared before the switch. The
                // managerInstance case may set a new one, which the next call then publishes.
                if ((int)firstContainer.ProcessImage == PaneScopeAspectDesigner.HideSolution(32960) ? PaneScopeAspectDesigner.HideSolution(32964) != 0 : firstContainer.DeleteProject != null)
                {
                    PublishServer(firstContainer.DeleteProject, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(32968), PaneScopeAspectDesigner.HideSolution(32972) != 0
                    );

                    firstContainer.DeleteProject = null;
                }

                switch (firstContainer.ProcessImage)
                {
                    case ConfigEventArgs.activeAddress:
                        {
                            InsertProject(this.firstContainer, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(32976), PaneScopeAspectDesigner.HideSolution(32980) != 0
                            );

                            break;
                        }

                    case ConfigEventArgs.userDataDisposed:
                        {
                            DisconnectXmlFile(this.firstContainer, firstContainer, PaneScopeAspectDesigner.HideSolution(32984) != 0);

                            break;
                        }

                    case ConfigEventArgs.currentNode:
                        {
                            InsertProject(this.firstContainer, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(32988), PaneScopeAspectDesigner.HideSolution(32992) != 0
                            );

                            DisconnectXmlFile(this.firstContainer, firstContainer, PaneScopeAspectDesigner.HideSolution(32996) != 0
                            );

                            break;
                        }

                    // This ProcessImage value does nothing beyond the rebuild above.
                    case ConfigEventArgs.addressSet:
                        {
                            break;
                        }

                    case ConfigEventArgs.queryHeader:
                        {
                            InsertProject(this.firstContainer, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(33000), PaneScopeAspectDesigner.HideSolution(33004) != 0
                            );

                            PublishServer(this.firstContainer, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(33008),
                                PaneScopeAspectDesigner.HideSolution(33012) != 0
                            );

                            break;
                        }

                    case ConfigEventArgs.addressMap:
                        {
                            DisconnectXmlFile(this.firstContainer, firstContainer, PaneScopeAspectDesigner.HideSolution(33016) != 0
                            );

                            PublishServer(this.firstContainer, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(33020),
                                PaneScopeAspectDesigner.HideSolution(33024) != 0
                            );

                            break;
                        }

                    case ConfigEventArgs.timer:
                        {
                            InsertProject(this.firstContainer, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(33028), PaneScopeAspectDesigner.HideSolution(33032) != 0
                            );

                            DisconnectXmlFile(this.firstContainer, firstContainer, PaneScopeAspectDesigner.HideSolution(33036) != 0
                            );

                            PublishServer(this.firstContainer, firstContainer, (ConnectionDesigner)PaneScopeAspectDesigner.HideSolution(33040),
                                PaneScopeAspectDesigner.HideSolution(33044) != 0
                            );

                            break;
                        }

                    // Instead of dispatching, stores the settings on the loader: they are merged
                    // into an existing DeleteProject, or a new AssistantSettings is built from
                    // them.
                    case ConfigEventArgs.managerInstance:
                        {
                            if (firstContainer.DeleteProject != null)
                            {
                                firstContainer.DeleteProject.EnablePage(this.firstContainer);
                            }
                            else
                            {
                                firstContainer.DeleteProject = new AssistantSettings((Memory)this.firstContainer);
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Handles the text-store case. For each BatchBuildDeployment entry with a stream, it
        /// builds an in-memory ImageCollection from the stream bytes and a bounds box from measured
        /// ratios. The entry's layout becomes the image's childTimer, and the image goes through
        /// DisposeActivator like any other image.
        /// </summary>
        private void UpdateIcon(DirectoryLoader firstContainer)
        {
            ProjectLayout shape = null;

            TextFileManager textManager = firstContainer.DisposeOutline.AllocatePane.ToggleResource as TextFileManager;

            // Fills a missing dataDisposed entry from queryHeader, so each built image can copy
            // it.
            if (firstContainer.GenerateImage[SolutionEventArgs.dataDisposed] == null)
            {
                firstContainer.GenerateImage[SolutionEventArgs.dataDisposed] = queryHeader.SelectProcess[SolutionEventArgs.dataDisposed];
            }

            DirectoryLoader raeDevicePixelRatio = new DirectoryLoader(firstContainer);

            // The working copy moves the OpenDeployment/DisconnectDirectory side into the
            // CopyAddin/IncreaseDevice slots.
            raeDevicePixelRatio.CopyAddin = firstContainer.OpenDeployment;
            raeDevicePixelRatio.IncreaseDevice = firstContainer.DisconnectDirectory;

            double[] ratios = new double[PaneScopeAspectDesigner.HideSolution(33048)];

            for (int a = PaneScopeAspectDesigner.HideSolution(33052); a < raeDevicePixelRatio.BatchBuildDeployment.Count; a += PaneScopeAspectDesigner.HideSolution(33140))
            {
                shape = new ProjectLayout(raeDevicePixelRatio.DeployPartition);

                shape.DetachControl = raeDevicePixelRatio.BatchBuildDeployment[a].Join;

                shape.FormatPackage = raeDevicePixelRatio.BatchBuildDeployment[a].ToggleResource;

                // On every iteration, the copy's layout is first given the original loader's
                // layout and then combined with this entry's shape.
                raeDevicePixelRatio.DeleteDisk.FindBuilder(firstContainer.DeleteDisk);

                raeDevicePixelRatio.DeleteDisk.GenerateForm(shape);

                ProjectLayout deployMode = textManager.FreeActivator;

                MemoryTree window = textManager.AddMemory(raeDevicePixelRatio.BatchBuildDeployment[a].ReplaceConnection);

                // Entries whose ReplaceConnection gives no stream are skipped.
                if (window != null)
                {
                    bool transform = raeDevicePixelRatio.DisposeOutline.NavigateIcon(raeDevicePixelRatio.BatchBuildDeployment[a].ReplaceConnection,
                        ratios
                    );

                    // When the measured ratio slot equals a lookup value, another slot is replaced
                    // before the bounds are built.
                    if (ratios[PaneScopeAspectDesigner.HideSolution(33056)] == PaneScopeAspectDesigner.ReduceAspect(33060)) {
                        ratios[PaneScopeAspectDesigner.HideSolution(33068)] = PaneScopeAspectDesigner.ReduceAspect(33072);
                    }

                    // Rewinds the stream so the buffer is read from the start; the buffer is sized
                    // to the stream's full length.
                    window.Position = PaneScopeAspectDesigner.HideSolution(33080);

                    byte[] buffer = new byte[window.Length];

                    int frameIndex = window.Read(buffer, PaneScopeAspectDesigner.HideSolution(33084), buffer.Length);

                    ImageCollection index = new ImageCollection();

                    index.IncreaseTemplate = buffer;

                    QueueOptions normalAccessor = new QueueOptions();

                    // The four bound values are ratios scaled by lookup constants, with the first
                    // two negated. For example, with a ratio 0.5 and a scale of 1000, the entries
                    // would be −500, then the other negated value, and two positive ones.
                    normalAccessor.DisposeOutline(new ConnectionLayout(-ratios[PaneScopeAspectDesigner.HideSolution(33088)] *
                                                                       PaneScopeAspectDesigner.ReduceAspect(33092)
                                                                      ));

                    normalAccessor.DisposeOutline(new ConnectionLayout(-ratios[PaneScopeAspectDesigner.HideSolution(33100)] *
                                                                       PaneScopeAspectDesigner.ReduceAspect(33104)
                                                                      ));

                    normalAccessor.DisposeOutline(new ConnectionLayout(ratios[PaneScopeAspectDesigner.HideSolution(33112)] *
                                                                       PaneScopeAspectDesigner.ReduceAspect(33116)
                                                                      ));

                    normalAccessor.DisposeOutline(new ConnectionLayout(ratios[PaneScopeAspectDesigner.HideSolution(33124)] *
                                                                       PaneScopeAspectDesigner.ReduceAspect(33128)
                                                                      ));

                    index[SolutionEventArgs.address] = normalAccessor;

                    QueueOptions preRatio = new QueueOptions();

                    // The six layout fields are stored in the same order that RemoveEmulator and
                    // EditStub read back from a childTimer entry.
                    preRatio.DisposeOutline(new ConnectionLayout(deployMode.SplitBookmark));
                    preRatio.DisposeOutline(new ConnectionLayout(deployMode.Join));
                    preRatio.DisposeOutline(new ConnectionLayout(deployMode.ToggleResource));
                    preRatio.DisposeOutline(new ConnectionLayout(deployMode.ReplaceConnection));
                    preRatio.DisposeOutline(new ConnectionLayout(deployMode.DetachControl));
                    preRatio.DisposeOutline(new ConnectionLayout(deployMode.FormatPackage));
                    index[SolutionEventArgs.childTimer] = preRatio;

                    index[SolutionEventArgs.dataDisposed] = raeDevicePixelRatio.GenerateImage[SolutionEventArgs.dataDisposed];

                    DisposeActivator(index,
                        raeDevicePixelRatio,
                        PaneScopeAspectDesigner.HideSolution(33136) != 0
                    );
                }
            }
        }

        /// <summary>
        /// OrderPackage is applied to a copy of the bounds, so generatorCache receives both the
        /// untouched bounds and the transformed ones, together with the loader and renderer.
        /// </summary>
        private void JoinFile(double[] firstContainer, DirectoryLoader activeAddress, ViewInfo userDataDisposed)
        {
            double[] cache = new double[firstContainer.Length];

            System.Array.Copy(firstContainer, cache, firstContainer.Length);

            ResourceEventArgs.OrderPackage(previousContainer, cache);

            generatorCache.GenerateResource(firstContainer, cache, activeAddress, userDataDisposed);
        }

        /// <summary>
        /// Forwards the original loader and the image's renderer after the nested queue has
        /// finished.
        /// </summary>
        private void SaveActivator(DirectoryLoader firstContainer, ViewInfo activeAddress)
        {
            generatorCache.SearchAction(firstContainer, activeAddress);
        }
    }
}
