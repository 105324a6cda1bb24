namespace MivaFen.Xamarin.Android {
    /// <summary>
    /// DriveSerializer members have implicit values that start at 0 and rise by one, so
    /// versionCache is 0 and categoryCache, the twenty-fifth member, is 24.
    /// </summary>
    enum DriveSerializer {
        versionCache,
        currentHandler,
        activeTimer,
        optionsCount,
        sessionSet,
        nodeCache,
        lastWrapper,
        lineDisposed,
        containerPosition,
        messageHandle,
        rootCancel,
        rootReason,
        currentCategory,
        previousTimer,
        idPosition,
        windowPosition,
        valuesHeader,
        windowList,
        optionsDisposed,
        pathToken,
        userDataDisposed,
        parentFont,
        lockLength,
        childOutput,
        categoryCache,
    }

    /// <summary>
    /// Each ClientHelper member without an initializer is one more than the member before it, and
    /// each explicit value restarts that count. For example, nodeCache comes out as 259 and
    /// lastWrapper is set to 262, so 260 and 261 have no name. Names shared with DriveSerializer
    /// have different numbers here: versionCache is 254 here but 0 there. A cast by value between
    /// the two types therefore does not map a name to the same name.
    /// </summary>
    enum ClientHelper {
        versionCache = 254,
        currentHandler,
        activeTimer,
        optionsCount,
        sessionSet,
        nodeCache,
        lastWrapper = 262,
        lineDisposed,
        containerPosition,
        messageHandle,
        rootCancel,
        rootReason = 269,
        currentCategory,
        previousTimer,
        idPosition,
        windowPosition,
        valuesHeader,
        windowList = 277,
        optionsDisposed,
        pathToken,
        userDataDisposed,
        parentFont,
        lockLength,
        childOutput,
        categoryCache,
        uriSet,
        previousValues,
        logLength,
        captionSet,
        managerPosition,
        propStoreCollection,
        lastPropStore,
        categoryID,
        nodeList,
        /// <summary>
        /// nodeList comes out as 293, so 294 and 295 are skipped before rootUrl.
        /// </summary>
        rootUrl = 296,
        childMessage,
        /// <summary>
        /// childMessage is 297. keywordsCount and versionID then each jump ahead, and addressHeader
        /// follows at 306.
        /// </summary>
        keywordsCount = 301,
        versionID = 305,
        addressHeader,
        propStoreLength = 315,
        rootPath,
        firstVersion,
        childId,
        activePath,
        logCount,
        generatorInstance,
        containerHeader,
        fontInitialized,
        activePropStore,
        log,
        nextWrapper = 332,
        childCaption,
        filterHandle,
        valuesEnabled = 336,
        handlerAvailable,
        namePosition,
        keywordsList,
        propStoreList,
        parentMessage,
        childAddress,
        /// <summary>
        /// childAddress ends the lower block at 342. Values resume at 512 and run with small gaps
        /// up to rootId at 532.
        /// </summary>
        categoryDisposed = 512,
        syncObjectSet,
        containerDisposed,
        addressLength,
        lockHandle = 517,
        timerCache,
        outputInitialized,
        nextHandler,
        reasonLength,
        reasonCollection = 529,
        userDataCache,
        nextAddress,
        rootId,
        /// <summary>
        /// containerCount is the only member outside the 254 to 532 span.
        /// </summary>
        containerCount = 33432,
    }

    /// <summary>
    /// AddinDictionary starts at 2, so its four members are 2 through 5. No member has the value 0,
    /// which is what default(AddinDictionary) holds.
    /// </summary>
    enum AddinDictionary {
        versionCache = 2,
        currentHandler,
        activeTimer,
        optionsCount,
    }

    /// <summary>
    /// MenuLoader repeats the first 21 names of DriveSerializer in the same order, so each has the
    /// same value, 0 to 20, as in that type.
    /// </summary>
    enum MenuLoader {
        versionCache,
        currentHandler,
        activeTimer,
        optionsCount,
        sessionSet,
        nodeCache,
        lastWrapper,
        lineDisposed,
        containerPosition,
        messageHandle,
        rootCancel,
        rootReason,
        currentCategory,
        previousTimer,
        idPosition,
        windowPosition,
        valuesHeader,
        windowList,
        optionsDisposed,
        pathToken,
        userDataDisposed,
    }

    /// <summary>
    /// CommandAttribute matches the first 24 DriveSerializer names and values, 0 to 23, so a cast
    /// between the two keeps the name.
    /// </summary>
    enum CommandAttribute {
        versionCache,
        currentHandler,
        activeTimer,
        optionsCount,
        sessionSet,
        nodeCache,
        lastWrapper,
        lineDisposed,
        containerPosition,
        messageHandle,
        rootCancel,
        rootReason,
        currentCategory,
        previousTimer,
        idPosition,
        windowPosition,
        valuesHeader,
        windowList,
        optionsDisposed,
        pathToken,
        userDataDisposed,
        parentFont,
        lockLength,
        childOutput,
    }

    /// <summary>
    /// The parameters named after enum members are plain ints, so callers pass raw numbers rather
    /// than enum values.
    /// </summary>
    interface DeploymentSite {
        int AllocateView { get; }
        int SaveDeployment { get; }
        int DisableComponent { get; }
        int ShowConfig { get; }
        int ReduceAspect { get; }
        int ProcessBitmap { get; }
        int RemoveBookmark(int versionCache);
        int SaveFunction(int versionCache);
        int DeployTreeNode(int versionCache);
        int UncheckSolution(int versionCache);
        int ListDrive(int versionCache);
        int ConnectPackage(int versionCache);
        int PrintAddin(int versionCache, int currentHandler, int activeTimer);
        int ExitPartition(int versionCache, int currentHandler, int activeTimer);
        int ReduceTreeNode(int versionCache, int currentHandler);
        int TestCondition(int versionCache, int currentHandler);
        void OpenStub(int versionCache, int currentHandler);
        void QuoteDomain();
        DockingPaneConverter CheckDatabase(DockingPaneConverter versionCache);
        int AddOutline(int versionCache, int currentHandler);
        int BuildComponent(int versionCache, int currentHandler);
        int LoadDevice(int versionCache);
        int CleanOutline(int versionCache);
        /// <summary>
        /// SelectFunction is overloaded: this form takes and returns a DockingPaneConverter, and
        /// the parameterless form returns an int.
        /// </summary>
        DockingPaneConverter SelectFunction(DockingPaneConverter versionCache);
        int SelectFunction();
        PackageResolver PublishGroup(int versionCache, int currentHandler);
    }

    /// <summary>
    /// Any method that takes a StubTable and returns an int can be bound to this delegate.
    /// </summary>
    delegate int DirectoryResolver(StubTable context);

    interface Aspect {
        long Number { get; set; }
        bool ProcessObject(object saveContext);
        /// <summary>
        /// AssignObjectNumber and AssignObjectNumberNoCheck have identical signatures, and so do
        /// Write and WriteNoCheck. Callers pick the variant by name, and an implementer must
        /// provide both.
        /// </summary>
        long AssignObjectNumber(object saveContext, long objectNumber);
        long AssignObjectNumberNoCheck(object saveContext, long objectNumber);
        void Write(object saveContext, long objectNumber);
        void WriteNoCheck(object saveContext, long objectNumber);
    }
}
