/*
 * Parses the parameters of a segment whose header describes a set of bitmaps, then decodes that
 * set in height classes through either a Huffman-style integer decoder or an arithmetic one, and
 * chooses which bitmaps to export. StubLoader.AllocateAction reads the header flags into an
 * EmulatorQueue, gathers the bitmaps of the segments it refers to, and hands everything to
 * DisablePackage, which stores the exported result on the segment's queryCache. The other types
 * serve rendering and output. DeploymentSet maps one- and two-byte character codes to strings.
 * ClientSerializer writes a wrapped COS object once per save pass. WindowConverter turns PDF
 * color, matrix and line operators into graphics state and gives text fragments their brush and
 * pen.
 */
namespace MivaFen.Wpf {
    /// <summary>
    /// Holds an ordered set of bitmaps: dataPosition is how many of the slots are in use and
    /// activeNode holds the slots.
    /// </summary>
    internal class StubLoader {
        internal int dataPosition; internal ServerCollection[] activeNode;
        public StubLoader(){}
        /// <summary>
        /// The StreamCollection argument is not used. The array length and the count are both set
        /// to activeNode, so a new set counts every slot as filled, even while the slots are still
        /// null.
        /// </summary>
        internal static StubLoader UncheckActivity(StreamCollection dataPosition, int activeNode) { return new StubLoader() { activeNode = new ServerCollection[activeNode], dataPosition = activeNode }; }
        /// <summary>
        /// Returns null for a null set instead of throwing. The uint index is cast to int with no
        /// range check, so an index past the array throws.
        /// </summary>
        internal static ServerCollection BatchBuildTemplate(StubLoader dataPosition, uint activeNode) {
            if (dataPosition == null) { return null; }
            return dataPosition.activeNode[(int)activeNode];
        }
        /// <summary>
        /// Counts the referred segments that resolve to an object whose activeNode field has its
        /// low six bits all clear. NavigateMemory applies the same test, so the array it sizes from
        /// this count is filled exactly.
        /// </summary>
        internal static int CloneSelection(StreamCollection dataPosition, MenuItemStream activeNode) {
            MenuItemStream action = null; int activeObject = 0;
            for (int i = 0; i < activeNode.syncObjectHeader; i++) { action = MenuItemStream.AllocateAction(dataPosition, activeNode.parentLock[i]); if (action != null && (action.activeNode & 0x3F) == 0) { activeObject++; } }
            return activeObject;
        }
        /// <summary>
        /// Collects the bitmap sets of the referred segments that pass the same low-six-bit test as
        /// CloneSelection. The set is taken from each segment's queryCache by a direct cast, so
        /// that field must hold a StubLoader.
        /// </summary>
        internal static StubLoader[] NavigateMemory(StreamCollection dataPosition, MenuItemStream activeNode) {
            MenuItemStream action = null; StubLoader[] activeObject = new StubLoader[CloneSelection(dataPosition, activeNode)]; int clientBase = 0;
            for (int i = 0; i < activeNode.syncObjectHeader; i++) { action = MenuItemStream.AllocateAction(dataPosition, activeNode.parentLock[i]); if (action != null && (action.activeNode & 0x3F) == 0) { activeObject[clientBase++] = (StubLoader)action.queryCache; } }
            return activeObject;
        }
        /// <summary>
        /// Concatenates the first activeNode sets of previousVersion into one new set, keeping
        /// their order. For example, sets of 2 and 3 bitmaps give 5 slots, with the first set's
        /// bitmaps in slots 0 and 1 followed by the second set's in slots 2 to 4.
        /// </summary>
        internal static StubLoader UnregisterBuilder(StreamCollection dataPosition, int activeNode, StubLoader[] previousVersion) {
            StubLoader action = null; int activeObject = 0; int clientBase = 0;
            // The first pass only sums the counts, so the combined set can be allocated once at
            // its final size.
            for (; clientBase < activeNode; clientBase++) { activeObject += previousVersion[clientBase].dataPosition; }
            action = UncheckActivity(dataPosition, activeObject);
            if (action != null) {
                int syncData = 0; clientBase = 0;
                // syncData runs across all input sets, so each bitmap lands right after the ones
                // copied before it.
                for (; clientBase < activeNode; clientBase++) { for (int i = 0; i < previousVersion[clientBase].dataPosition; i++) { action.activeNode[syncData++] = previousVersion[clientBase].activeNode[i]; } }
            }
            return action;
        }
        /// <summary>
        /// Decodes previousVersion.syncObjectHeader new bitmaps and returns the exported subset, or
        /// null on any decode failure or bound violation. Bitmaps are decoded in groups that share
        /// one height. Each group reads a height delta and then a width delta for each bitmap until
        /// an end marker. A bitmap is decoded directly, refined or aggregated from earlier bitmaps,
        /// or cut from one wide bitmap shared by the group.
        /// </summary>
        internal static StubLoader DisablePackage(StreamCollection dataPosition, MenuItemStream activeNode, EmulatorQueue previousVersion, byte[] firstUserData, int syncObjectHeader, int parentLock, byte[] queryCache, byte[] currentReason) {
            uint[] action = null; int activeObject = 0; byte[] clientBase = null; Server syncData = null;
            VectorQueue optionsEnabled = null; MethodHelper textState = null;
            ReferenceLayout reasonSet = null; ReferenceLayout versionInitialized = null; ReferenceLayout syncObjectToken = null;
            ReferenceLayout parentFont = null; XmlFileLoader source = null;
            ReferenceLayout reasonID = null; ReferenceLayout firstName = null;
            int messagePosition = 0; StubLoader[] sessionToken = null; int messageToken = 1;
            GroupContext versionSet = null; int dataView = 0; uint optionsLength = 0;
            clientBase = currentReason;
            // previousVersion.dataPosition chooses the decoder. When it is false, arithmetic
            // contexts are created for the height delta, width delta, export run and aggregate
            // count values. When it is true, a decoder is built over the input instead, and its
            // tables come from the parsed flags.
            if (previousVersion.dataPosition == false) {
                textState = SelectionInfo.UncheckActivity(clientBase, syncObjectHeader); reasonSet = new ReferenceLayout(); versionInitialized = new ReferenceLayout(); syncObjectToken = new ReferenceLayout(); parentFont = new ReferenceLayout();
                if (previousVersion.activeNode == true) {
                    int versionID = (int)(previousVersion.previousVersion + previousVersion.syncObjectHeader);
                    // Finds the smallest bit count that can index every input and new bitmap. For
                    // example, 3 input plus 2 new gives versionID 5, and since 1<<3 is 8, at least
                    // 5, activeObject becomes 3. A total of 1 gives 0 bits.
                    activeObject = 0; for (; (1 << activeObject) < versionID; activeObject++) { }
                    source = SymbolTree.AttachAssembly(activeObject);
                    reasonID = new ReferenceLayout(); firstName = new ReferenceLayout();
                }
            } else {
                syncData = MethodContext.CleanDirectory(clientBase, syncObjectHeader); optionsEnabled = MethodContext.DeployDeployment(MethodContext.nextFilter);
                // Huffman mode without refinement keeps each bitmap's width in action, so that the
                // group's shared bitmap can be split later.
                if (previousVersion.activeNode == false) { action = new uint[previousVersion.syncObjectHeader]; }
            }
            // segments holds the new bitmaps by index. The refinement and export steps below look
            // up earlier new bitmaps through it.
            StubLoader segments = UncheckActivity(dataPosition, (int)previousVersion.syncObjectHeader);
            int objectSet = 0; int canvasProps = 0; int nextReason = 0; int activeMessage = 0;
            uint serverToken = 0;
            uint startToken;
            ViewEventArgs frameProps; ServerCollection toolboxSession; ServerCollection packageVersion;
            uint versionData; int clientVersion;
            NodeEditor clientModel;
            uint sourceObject;
            int imageState; int sessionType; int sourceState; int sessionObject;
            ServerCollection packageToken; int versionName; ServerCollection dataset;
            byte[] nextOptions;
            int dataSource; int encoderCollection; byte[] activeMember; int dataAdapter;
            int rowIndex;
            ViewEventArgs clientState;
            int instanceName; ServerCollection sessionAction;
            // One pass of this loop decodes one height group. serverToken counts the new bitmaps
            // decoded so far across all groups.
            while (serverToken < previousVersion.syncObjectHeader) {
                objectSet = 0; canvasProps = 0;
                // Decodes the height delta. dataView keeps the running height, so the deltas are
                // relative to the previous group.
                if (previousVersion.dataPosition == true) { objectSet = MethodContext.ExitDrive(syncData, previousVersion.queryCache, ref messagePosition); } else { messagePosition = QueueInvoker.AttachAssembly(reasonSet, textState, ref objectSet); }
                dataView += objectSet; nextReason = 0; activeMessage = 0;
                startToken = serverToken;
                // A negative running height ends the decode with null.
                if (dataView < 0) { return null; }
                while (serverToken <= previousVersion.syncObjectHeader) {
                    if (previousVersion.dataPosition == true) { canvasProps = MethodContext.ExitDrive(syncData, previousVersion.currentReason, ref messagePosition); } else { messagePosition = QueueInvoker.AttachAssembly(versionInitialized, textState, ref canvasProps); }
                    // A status of 1 from the width decode is the end-of-group marker. The loop
                    // leaves without counting a bitmap for it.
                    if (messagePosition == 1) { break; }
                    // nextReason is the running width inside this group. activeMessage sums those
                    // widths, giving the width of the group's shared bitmap.
                    nextReason += canvasProps; activeMessage += nextReason;
                    if (nextReason < 0) { return null; }
                    // Receiving more bitmaps than the header declared is treated as a failure, not
                    // ignored.
                    if (serverToken >= previousVersion.syncObjectHeader) { return null; }
                    // Bitmaps are decoded one at a time in arithmetic mode or in refinement mode.
                    // Huffman mode without refinement only records widths here and decodes the
                    // bitmaps as a group after the loop.
                    if (previousVersion.dataPosition == false || previousVersion.activeNode == true) {
                        if (previousVersion.activeNode == false) {
                            // Copies 8 parameter bytes when syncObjectList is 0 and 2 bytes
                            // otherwise, matching the count that AllocateAction read from the
                            // header.
                            frameProps = new ViewEventArgs(); frameProps.dataPosition = false; frameProps.activeNode = previousVersion.syncObjectList; frameProps.previousVersion = false; frameProps.firstUserData = false; imageState = previousVersion.syncObjectList == 0 ? 8 : 2; System.Buffer.BlockCopy(previousVersion.sessionToken, 0, frameProps.syncObjectHeader, 0, imageState);
                            toolboxSession = ServerCollection.CloneSelection(dataPosition, nextReason, dataView);
                            messagePosition = ResourceFactory.AddRegistry(dataPosition, activeNode, frameProps, textState, toolboxSession, queryCache); segments.activeNode[serverToken] = toolboxSession;
                        } else {
                            versionData = 0;
                            // Decodes how many existing bitmaps make up this one. A nonzero status
                            // or a count of 0 or less fails.
                            if (previousVersion.dataPosition == true) { versionData = (uint)MethodContext.ExitDrive(syncData, previousVersion.reasonHandle, ref messagePosition); } else { clientVersion = (int)versionData; messagePosition = QueueInvoker.AttachAssembly(parentFont, textState, ref clientVersion); versionData = (uint)clientVersion; }
                            if (messagePosition != 0 || (int)versionData <= 0) { return null; }
                            // A count above 1 builds the bitmap from several others via
                            // PackageContext. The combined input and new set is passed as the
                            // single source set.
                            if (versionData > 1) {
                                // The decoding settings and the combined set are built only once,
                                // on first use, and then reused for every later aggregate bitmap.
                                if (versionSet == null) {
                                    sessionToken = new StubLoader[messageToken];
                                    // The combined set is sized for all input and new bitmaps.
                                    // Only the input part is filled here, and new bitmaps are
                                    // appended as they are decoded.
                                    sessionToken[0] = UncheckActivity(dataPosition, (int)(previousVersion.previousVersion + previousVersion.syncObjectHeader));
                                    if (sessionToken[0] == null) { return null; }
                                    sessionToken[0].dataPosition = (int)(previousVersion.previousVersion + previousVersion.syncObjectHeader);
                                    for (clientVersion = 0; clientVersion < previousVersion.previousVersion; clientVersion++) { sessionToken[0].activeNode[clientVersion] = previousVersion.firstUserData.activeNode[clientVersion]; }
                                    versionSet = new GroupContext();
                                    if (previousVersion.dataPosition == false) {
                                        versionSet.queryInstance = new ReferenceLayout(); versionSet.lockList = new ReferenceLayout(); versionSet.propStoreLength = new ReferenceLayout(); versionSet.nextVersion = new ReferenceLayout(); activeObject = 0; for (; (1 << activeObject) < (previousVersion.previousVersion + previousVersion.syncObjectHeader); activeObject++) { }
                                        versionSet.windowSet = SymbolTree.AttachAssembly(activeObject);
                                        versionSet.optionsEnabled = new ReferenceLayout(); versionSet.reasonSet = new ReferenceLayout(); versionSet.versionInitialized = new ReferenceLayout(); versionSet.syncObjectToken = new ReferenceLayout(); versionSet.parentFont = new ReferenceLayout();
                                    } else {
                                        versionSet.syncObjectList = MethodContext.DeployDeployment(MethodContext.sessionToken); versionSet.sessionToken = MethodContext.DeployDeployment(MethodContext.versionSet); versionSet.reasonPosition = MethodContext.DeployDeployment(MethodContext.nextVersion); versionSet.firstName = MethodContext.DeployDeployment(MethodContext.nextFilter); versionSet.messagePosition = MethodContext.DeployDeployment(MethodContext.nextFilter); versionSet.versionSet = MethodContext.DeployDeployment(MethodContext.nextFilter); versionSet.optionsLength = MethodContext.DeployDeployment(MethodContext.nextFilter);
                                    }
                                    // versionSet.currentReason is set to the count for each bitmap
                                    // just below. The rest of the settings stay fixed across
                                    // calls.
                                    versionSet.dataPosition = previousVersion.dataPosition; versionSet.activeNode = true; versionSet.reasonHandle = 1; versionSet.previousVersion = false; versionSet.firstUserData = ToolbarQueue.dataPosition; versionSet.syncObjectHeader = false; versionSet.parentLock = ClientStream.activeNode; versionSet.queryCache = 0; versionSet.reasonID = previousVersion.reasonPosition;
                                }
                                versionSet.currentReason = versionData;
                                packageVersion = ServerCollection.CloneSelection(dataPosition, nextReason, dataView);
                                if (packageVersion == null) { return null; }
                                int aggregateStatus = PackageContext.AttachAssembly(dataPosition, activeNode, versionSet, sessionToken, messageToken, packageVersion, firstUserData, syncObjectHeader, parentLock, currentReason, textState, null);
                                // The result goes both into segments and into the combined set at
                                // input count plus serverToken, so later aggregate bitmaps can
                                // refer to it.
                                segments.activeNode[serverToken] = packageVersion; sessionToken[0].activeNode[previousVersion.previousVersion + serverToken] = segments.activeNode[serverToken];
                            } else {
                                clientModel = new NodeEditor(); sourceObject = 0;
                                imageState = 0; sessionType = 0; sourceState = (int)previousVersion.previousVersion;
                                // With a count of exactly 1, one reference index and two offsets
                                // are decoded. In Huffman mode the index is read as activeObject
                                // bits, computed as in the earlier example.
                                if (previousVersion.dataPosition) { activeObject = 0; for (; (1 << activeObject) < (previousVersion.previousVersion + previousVersion.syncObjectHeader); activeObject++) { } sourceObject = (uint)MethodContext.CloneLine(syncData, activeObject); imageState = MethodContext.ExitDrive(syncData, optionsEnabled, ref messagePosition); sessionType = MethodContext.ExitDrive(syncData, optionsEnabled, ref messagePosition); } else {
                                    sessionObject = (int)sourceObject; messagePosition = SymbolTree.CloseTeltanex(source, textState, ref sessionObject); sourceObject = (uint)sessionObject; messagePosition = QueueInvoker.AttachAssembly(reasonID, textState, ref imageState); messagePosition = QueueInvoker.AttachAssembly(firstName, textState, ref sessionType);
                                }
                                // The reference may only name an input bitmap or a new one decoded
                                // before this one. For example, with 4 inputs and serverToken 2,
                                // indices 0 to 5 pass and 6 fails.
                                if (sourceObject >= sourceState + serverToken) { return null; }
                                packageToken = ServerCollection.CloneSelection(dataPosition, nextReason, dataView);
                                // An index below the input count selects an input bitmap. A larger
                                // index selects segments[index minus input count].
                                clientModel.dataPosition = previousVersion.reasonPosition; clientModel.activeNode = sourceObject < sourceState ? previousVersion.firstUserData.activeNode[sourceObject] : segments.activeNode[sourceObject - sourceState]; clientModel.previousVersion = imageState; clientModel.firstUserData = sessionType; clientModel.syncObjectHeader = false; System.Buffer.BlockCopy(previousVersion.firstName, 0, clientModel.parentLock, 0, 4);
                                int refinementStatus = DeploymentSerializer.CloneSelection(dataPosition, activeNode, clientModel, textState, packageToken, currentReason);
                                segments.activeNode[serverToken] = packageToken;
                            }
                        }
                    }
                    // Records this bitmap's width for the later split of the shared group bitmap.
                    if (previousVersion.dataPosition == true && previousVersion.activeNode == false) { action[serverToken] = (uint)nextReason; }
                    serverToken++;
                }
                // In Huffman mode without refinement, the group's bitmaps are stored as one bitmap
                // of total width activeMessage. versionName is the byte size of its data, and 0
                // means the data is stored uncompressed.
                if (previousVersion.dataPosition == true && previousVersion.activeNode == false) {
                    versionName = MethodContext.ExitDrive(syncData, previousVersion.pathSet, ref messagePosition);
                    if (messagePosition != 0 || versionName < 0) { return null; }
                    MethodContext.CopyDockingPane(syncData);
                    dataset = ServerCollection.CloneSelection(dataPosition, activeMessage, dataView);
                    if (dataset == null) { return null; }
                    if (versionName == 0) {
                        nextOptions = firstUserData; dataSource = MethodContext.ShowAspect(syncData);
                        // Bytes per row is the width rounded up to whole bytes. For example, a
                        // width of 13 gives 13>>3 = 1, plus 1 for the 5 leftover bits, which is 2.
                        encoderCollection = (dataset.dataPosition >> 3) + ((dataset.dataPosition & 0x7) != 0 ? 1 : 0);
                        activeMember = dataset.firstUserData; dataAdapter = 0;
                        versionName = dataset.activeNode * encoderCollection;
                        // Before copying, the check confirms that every row lies inside
                        // firstUserData. The long cast keeps the sum from wrapping.
                        if (dataSource < 0 || (long)dataSource + versionName > nextOptions.Length) { return null; }
                        // Reads rows packed back to back in the input and writes them at
                        // dataset.previousVersion intervals, which may be wider than one packed
                        // row.
                        for (rowIndex = 0; rowIndex < dataset.activeNode; rowIndex++) { System.Buffer.BlockCopy(nextOptions, dataSource, activeMember, dataAdapter, encoderCollection); dataAdapter += dataset.previousVersion; dataSource += encoderCollection; }
                    } else {
                        clientState = new ViewEventArgs(); clientState.dataPosition = true; messagePosition = ToolboxSet.PrintToolbar(dataPosition, activeNode, clientState, firstUserData, MethodContext.ShowAspect(syncData), versionName, dataset);
                        if (messagePosition != 0) { return null; }
                    }
                    // Moves the decoder past the versionName bytes of bitmap data just consumed.
                    MethodContext.ExtractGroup(syncData, versionName);
                    instanceName = 0;
                    // Cuts the shared bitmap into this group's bitmaps in order. Each one is
                    // copied at x offset minus instanceName, and instanceName then advances by
                    // that bitmap's width.
                    for (rowIndex = (int)startToken; rowIndex < serverToken; rowIndex++) { sessionAction = ServerCollection.CloneSelection(dataPosition, (int)action[rowIndex], dataView); int packageStatus = ServerCollection.DisablePackage(dataPosition, sessionAction, dataset, -instanceName, 0, ToolbarQueue.syncObjectHeader); instanceName += (int)action[rowIndex]; segments.activeNode[rowIndex] = sessionAction; }
                }
            }
            if (versionSet != null) { versionSet = null; }
            // Export works in alternating runs, starting with a run of bitmaps that are not
            // exported. toolboxState has one slot for each of the previousVersion.parentLock
            // bitmaps to be exported.
            StubLoader toolboxState = UncheckActivity(dataPosition, (int)previousVersion.parentLock);
            int activeToken = 0; int targetIndex = 0; bool viewportFrame = false; int objectVersion = 0;
            // Export indices cover the input bitmaps first and then the new ones.
            int viewportProps = previousVersion.firstUserData == null ? 0 : previousVersion.firstUserData.dataPosition;
            while (targetIndex < previousVersion.parentLock) {
                if (activeToken >= viewportProps + previousVersion.syncObjectHeader) { return null; }
                // In Huffman mode the runs are not decoded. The first run is 0 and the second is
                // the whole export count.
                if (previousVersion.dataPosition == true) { objectVersion = viewportFrame == true ? (int)previousVersion.parentLock : 0; } else { messagePosition = QueueInvoker.AttachAssembly(syncObjectToken, textState, ref objectVersion); }
                // A run longer than the bitmaps left to visit fails.
                if (objectVersion < 0 || objectVersion > viewportProps + previousVersion.syncObjectHeader - activeToken) { return null; }
                // A run that would overflow the export slots ends the loop with a null result.
                if (viewportFrame == true && objectVersion > previousVersion.parentLock - targetIndex) { toolboxState = null; break; }
                // Example with 2 inputs and 3 new bitmaps: runs 3 then 2 skip indices 0 to 2 and
                // export indices 3 and 4, which are segments[1] and segments[2].
                for (int viewportChrome = 0; viewportChrome < objectVersion; viewportChrome++) { if (viewportFrame == true) { toolboxState.activeNode[targetIndex++] = activeToken < viewportProps ? previousVersion.firstUserData.activeNode[activeToken] : segments.activeNode[activeToken - viewportProps]; } activeToken++; }
                viewportFrame = !viewportFrame;
            }
            return toolboxState;
        }
        /// <summary>
        /// Parses a segment header starting at offset firstUserData in previousVersion, decodes the
        /// bitmap set, and stores it on activeNode.queryCache. It returns 0 on success and -1 on
        /// any failure. activeNode.firstUserData is the header's byte length.
        /// </summary>
        internal static int AllocateAction(StreamCollection dataPosition, MenuItemStream activeNode, byte[] previousVersion, int firstUserData) {
            EmulatorQueue toolboxSource = new EmulatorQueue(); int dataArgs = firstUserData;
            byte[] toolboxImage = null; byte[] sourceView = null; int activeObject = 0; Directory textState = null;
            // At least 10 bytes are needed: 2 flag bytes plus the two 4-byte counts.
            if (activeNode.firstUserData < 10) { return -1; }
            ushort optionsOriginal = (ushort)NodeTable.UncheckActivity(previousVersion, firstUserData);
            // Bit 0 picks Huffman mode, bit 1 picks refinement, bits 10 to 11 give syncObjectList
            // and bit 12 gives reasonPosition. The table fields start out null.
            toolboxSource.dataPosition = (optionsOriginal & 0x1) != 0; toolboxSource.activeNode = ((optionsOriginal >> 1) & 0x1) != 0; toolboxSource.syncObjectList = (byte)(optionsOriginal >> 10 & 0x3); toolboxSource.reasonPosition = ((optionsOriginal >> 12) & 0x1) != 0; toolboxSource.queryCache = null; toolboxSource.currentReason = null; toolboxSource.pathSet = null; toolboxSource.reasonHandle = null;
            if (toolboxSource.dataPosition == true) {
                // Bits 2 to 3 choose the height table. Values 0 and 1 pick built-in tables, 3
                // takes the next custom table, and 2 is rejected.
                switch ((optionsOriginal & 0xc) >> 2) {
                    case 0: toolboxSource.queryCache = MethodContext.DeployDeployment(MethodContext.currentReason); break;
                    case 1: toolboxSource.queryCache = MethodContext.DeployDeployment(MethodContext.reasonHandle); break;
                    // activeObject counts the custom tables used so far, so each value of 3 takes
                    // the next one in order.
                    case 3: textState = MethodContext.ProcessTextFile(dataPosition, activeNode, activeObject); if (textState == null) { return -1; }; toolboxSource.queryCache = MethodContext.DeployDeployment(textState); activeObject++; break;
                    default: return -1;
                }
                // Bits 4 to 5 choose the width table in the same way.
                switch ((optionsOriginal & 0x30) >> 4) {
                    case 0: toolboxSource.currentReason = MethodContext.DeployDeployment(MethodContext.firstUserData); break;
                    case 1: toolboxSource.currentReason = MethodContext.DeployDeployment(MethodContext.parentLock); break;
                    case 3: textState = MethodContext.ProcessTextFile(dataPosition, activeNode, activeObject); if (textState == null) { return -1; }; toolboxSource.currentReason = MethodContext.DeployDeployment(textState); activeObject++; break;
                    default: return -1;
                }
                // Bits 6 and 7 each select either a custom table or the same built-in table.
                if ((optionsOriginal & 0x40) != 0) { textState = MethodContext.ProcessTextFile(dataPosition, activeNode, activeObject); if (textState == null) { return -1; }; toolboxSource.pathSet = MethodContext.DeployDeployment(textState); activeObject++; } else { toolboxSource.pathSet = MethodContext.DeployDeployment(MethodContext.activeNode); }
                if ((optionsOriginal & 0x80) != 0) { textState = MethodContext.ProcessTextFile(dataPosition, activeNode, activeObject); if (textState == null) { return -1; }; toolboxSource.reasonHandle = MethodContext.DeployDeployment(textState); activeObject++; } else { toolboxSource.reasonHandle = MethodContext.DeployDeployment(MethodContext.activeNode); }
            }
            // Huffman mode reads no parameter bytes. Otherwise it reads 8 bytes when
            // syncObjectList is 0 and 2 bytes otherwise, starting just after the 2 flag bytes.
            int viewportObject = toolboxSource.dataPosition == true ? 0 : toolboxSource.syncObjectList == 0 ? 8 : 2; System.Buffer.BlockCopy(previousVersion, firstUserData + 2, toolboxSource.sessionToken, 0, viewportObject);
            dataArgs = firstUserData + 2 + viewportObject;
            if (toolboxSource.activeNode == true && toolboxSource.reasonPosition == false) {
                // The 4 extra bytes are present only when refinement is on and reasonPosition is
                // clear. Otherwise firstName is zeroed.
                if (dataArgs - firstUserData + 4 > activeNode.firstUserData) { return -1; }
                System.Buffer.BlockCopy(previousVersion, dataArgs, toolboxSource.firstName, 0, 4); dataArgs += 4;
            } else { System.Array.Clear(toolboxSource.firstName, 0, 4); }
            if (dataArgs - firstUserData + 8 > activeNode.firstUserData) { return -1; }
            // The first 4-byte count is the export count and the second is the number of new
            // bitmaps.
            toolboxSource.parentLock = (uint)NodeTable.CloseTeltanex(previousVersion, dataArgs);
            toolboxSource.syncObjectHeader = (uint)NodeTable.CloseTeltanex(previousVersion, dataArgs + 4);
            dataArgs += 8;
            // The bitmaps of the referred segments are concatenated into one input set. With no
            // referred sets the input stays null and its count is 0.
            int viewportSource = CloneSelection(dataPosition, activeNode);
            StubLoader[] versionData = null; toolboxSource.firstUserData = null;
            if (viewportSource > 0) {
                versionData = NavigateMemory(dataPosition, activeNode);
                toolboxSource.firstUserData = UnregisterBuilder(dataPosition, viewportSource, versionData);
            }
            if (toolboxSource.firstUserData != null) { toolboxSource.previousVersion = toolboxSource.firstUserData.dataPosition; } else { toolboxSource.previousVersion = 0; }
            if (toolboxSource.dataPosition == false) {
                // The sizes of these buffers depend on the mode and are allocated only for
                // arithmetic mode.
                toolboxImage = new byte[toolboxSource.syncObjectList == 0 ? 65536 : toolboxSource.syncObjectList == 1 ? 8192 : 1024];
                if (toolboxSource.activeNode == true) { sourceView = new byte[toolboxSource.reasonPosition == true ? 1024 : 8192]; }
            }
            // The length passed on is the header length minus the bytes consumed. For example,
            // starting at 100 with dataArgs at 120 leaves firstUserData minus 20.
            activeNode.queryCache = DisablePackage(dataPosition, activeNode, toolboxSource, previousVersion, dataArgs, (int)((long)activeNode.firstUserData - (dataArgs - firstUserData)), toolboxImage, sourceView);
            if (activeNode.queryCache == null) { return -1; }
            return 0;
        }
    }
    /// <summary>
    /// Maps integer character codes to strings. Codes are entered through OrderMenu and looked up
    /// while decoding byte strings.
    /// </summary>
    internal class DeploymentSet : DatabaseSet {
        private System.Collections.Generic.Dictionary<int, string> firstUserData;
        internal DeploymentSet() { firstUserData = new System.Collections.Generic.Dictionary<int, string>(); }
        /// <summary>
        /// Assigning through the indexer lets a repeated code replace the string stored earlier.
        /// </summary>
        internal override void OrderMenu(int dataPosition, string activeNode) { firstUserData[dataPosition] = activeNode; }
        internal override int PrintToolbar(char dataPosition) { return -1; }
        /// <summary>
        /// A code with no mapping yields an empty array, so it adds nothing to the decoded text.
        /// </summary>
        internal override char[] LoadMemory(int dataPosition) {
            string text = "";
            if (!firstUserData.TryGetValue(dataPosition, out text)) { return "".ToCharArray(); }
            return text.ToCharArray();
        }
        internal override byte[] AddRegistry(string dataPosition) { return null; }
        internal override int AddRegistry(string dataPosition, byte[] activeNode, int previousVersion) { return 0; }
        internal override string AddPackage(byte[] dataPosition, int activeNode, int previousVersion) { return null; }
        /// <summary>
        /// Builds one glyph per code. A byte below 128 is a one-byte code. Any other byte starts a
        /// two-byte big-endian code, for example 0x81 followed by 0x02 gives 0x81*256+2 = 33026,
        /// and the glyph's AllocateAction is set to 2.
        /// </summary>
        internal virtual System.Collections.Generic.List<MivaFen.Content.PdfTextGlyph> BatchBuildProject(byte[] dataPosition) {
            System.Collections.Generic.List<MivaFen.Content.PdfTextGlyph> textGlyphCollection = new System.Collections.Generic.List<MivaFen.Content.PdfTextGlyph>();
            for (int i = 0; i < dataPosition.Length; i++) {
                MivaFen.Content.PdfTextGlyph glyph = new MivaFen.Content.PdfTextGlyph();
                // A lead byte at the end with no second byte stops the loop, and that byte is
                // dropped.
                if (dataPosition[i] < 128) { glyph.UnregisterBuilder = dataPosition[i]; glyph.Text = new string(LoadMemory(dataPosition[i])); } else { if (i + 1 >= dataPosition.Length) { break; } glyph.UnregisterBuilder = dataPosition[i] * 256 + dataPosition[i + 1]; glyph.AllocateAction = 2; glyph.Text = new string(LoadMemory(glyph.UnregisterBuilder)); i++; }
                textGlyphCollection.Add(glyph);
            }
            return textGlyphCollection;
        }
        /// <summary>
        /// Applies the same one- or two-byte splitting as BatchBuildProject but returns only the
        /// joined text.
        /// </summary>
        internal virtual string DisposeTextFile(byte[] dataPosition) {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            for (int i = 0; i < dataPosition.Length; i++) { if (dataPosition[i] < 128) { text = text.Append(LoadMemory(dataPosition[i])); } else { if (i + 1 >= dataPosition.Length) { break; } text = text.Append(LoadMemory(dataPosition[i] * 256 + dataPosition[i + 1])); i++; } }
            return text.ToString();
        }
    }
    /// <summary>
    /// Wraps another COS object as a container. It receives an object number and is written at most
    /// once per save pass, a pass being identified by NetworkToken.AllocateAction.
    /// </summary>
    internal class ClientSerializer : MivaFen.Core.Cos.PdfCosObject, QueueDictionary {
        /// <summary>
        /// activeNode is the assigned object number. firstUserData, syncObjectHeader and parentLock
        /// each remember the last pass id seen by numbering, writing and ProcessObject
        /// respectively.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosObject dataPosition; private long activeNode; private long previousVersion; private int firstUserData; private int syncObjectHeader; private int parentLock;
        /// <summary>
        /// Marks this object as a container type. The wrapped object is exposed through
        /// SearchPlugin.
        /// </summary>
        internal ClientSerializer(MivaFen.Core.Cos.PdfCosObject dataPosition) { colorCollection = MivaFen.Core.Cos.PdfCosObjectType.CosContainer; this.dataPosition = dataPosition; }
        internal MivaFen.Core.Cos.PdfCosObject SearchPlugin { get { return this.dataPosition; } }
        /// <summary>
        /// Number reads the assigned object number, and its setter ignores the value.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long Number { get { return JoinRegistry; } set {} }
        internal long JoinRegistry { get { return activeNode; } set { activeNode = value; } }
        internal long InsertStore { get { return previousVersion; } set { previousVersion = value; } }
        /// <summary>
        /// Assigns a number only on the first call in a pass. For example, passing 7 first sets the
        /// number to 7 and returns 8, while a later call in the same pass with 9 returns 9 and
        /// keeps 7.
        /// </summary>
        internal long DisableToolbar(NetworkToken dataPosition, long activeNode) {
            if (dataPosition.AllocateAction != firstUserData) { firstUserData = dataPosition.AllocateAction; this.activeNode = activeNode; activeNode++; }
            return activeNode;
        }
        /// <summary>
        /// Returns true only on the first call for a given pass id, and records that id. The
        /// argument must be a NetworkToken, since a null result from the cast is dereferenced.
        /// </summary>
        public bool ProcessObject(object saveContext) {
            NetworkToken networkState = saveContext as NetworkToken; bool noSave = (parentLock != networkState.AllocateAction);
            parentLock = networkState.AllocateAction; return noSave;
        }
        /// <summary>
        /// Uses the once-per-pass numbering of DisableToolbar.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber) { return DisableToolbar(saveContext as NetworkToken, objectNumber); }
        /// <summary>
        /// Skips the pass check: it always takes objectNumber as the number and returns
        /// objectNumber+1.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber) { firstUserData = (saveContext as NetworkToken).AllocateAction; activeNode = objectNumber; return objectNumber += 1L; }
        /// <summary>
        /// Writes at most once per pass. It records the stream position under this object's own
        /// number, then writes the opening bytes, the wrapped object and the closing bytes. The
        /// object number argument is not used.
        /// </summary>
        internal override void AttachOptions(NetworkToken dataPosition, long activeNode) {
            if (dataPosition.AllocateAction != syncObjectHeader) {
                // The position must be recorded before anything is written, so it points at the
                // start of this object's output.
                syncObjectHeader = dataPosition.AllocateAction; dataPosition.Change[this.activeNode] = dataPosition.UncheckBookmark.Position; NetworkDictionary.BatchBuildTemplate(dataPosition.UncheckBookmark, new long[] { this.activeNode });
                dataPosition.UncheckBookmark.Write(MivaFen.Core.Cos.PdfCosObject.syncObjectToken, 0, MivaFen.Core.Cos.PdfCosObject.parentFont);
                // The wrapped object is written with this container's number, not with its own.
                SearchPlugin.AttachOptions(dataPosition, this.activeNode);
                dataPosition.UncheckBookmark.Write(MivaFen.Core.Cos.PdfCosObject.reasonID, 0, MivaFen.Core.Cos.PdfCosObject.nextFilter);
            }
        }
        /// <summary>
        /// Write and WriteNoCheck both go through AttachOptions, so both skip a second write in the
        /// same pass.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber) { AttachOptions(saveContext as NetworkToken, objectNumber); }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber) { AttachOptions(saveContext as NetworkToken, objectNumber); }
    }
    /// <summary>
    /// A content stream handler that applies color, transform and line style operators to the
    /// current graphics state. Every other operator goes to the base handler.
    /// </summary>
    internal class WindowConverter : NetworkLoader {
        public WindowConverter(byte[] dataPosition) : base(dataPosition) { }
        internal WindowConverter(PdfContentStreamContainer dataPosition, MivaFen.Graphics.PdfGraphicsState activeNode, int previousVersion, byte[] firstUserData) : base(dataPosition, activeNode, previousVersion, firstUserData) { }
        /// <summary>
        /// Operators that fail IsValidOperator are dropped silently. Each handled operator returns
        /// right away, so it never reaches the base class.
        /// </summary>
        public override void HandleOperator(MivaFen.Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<MivaFen.Core.Cos.PdfCosObject> objectOperands) {
            if (!IsValidOperator(op, doubleOperands, objectOperands)) { return; }
            // Peek returns the top of the graphics state stack, so the handlers change the state
            // in effect right now.
            ClientDictionary wpfContext = context as ClientDictionary; MivaFen.Graphics.PdfGraphicsState gState = graphicsState.Peek();
            // The color space name is resolved through the context's AddPackage. The operand is
            // read with as, so an operand of another type arrives as null.
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorSpace) { HandleSetStrokeColorSpace(gState, wpfContext.AddPackage, (object)objectOperands[0] as MivaFen.Core.Cos.PdfCosName); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorSpace) { HandleSetFillColorSpace(gState, wpfContext.AddPackage, (object)objectOperands[0] as MivaFen.Core.Cos.PdfCosName); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColor || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetStrokeColorN) { HandleSetStrokeColor(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColor || op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetFillColorN) { HandleSetFillColor(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbStroke) { HandleSetRgbStroke(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetRgbFill) { HandleSetRgbFill(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykStroke) { HandleSetCmykStroke(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCmykFill) { HandleSetCmykFill(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayStroke) { HandleSetGrayStroke(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetGrayFill) { HandleSetGrayFill(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix) { HandleConcatenateMatrix(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineWidth) { HandleSetLineWidth(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineCap) { HandleSetLineCap(gState, doubleOperands); return; }
            if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetLineJoin) { HandleSetLineJoin(gState, doubleOperands); return; }
            // Operators not matched above, such as path and text operators, go to the base
            // handler.
            base.HandleOperator(op, doubleOperands, objectOperands);
        }
        /// <summary>
        /// Gives a text fragment its brush and pen from the graphics state, based on the text
        /// rendering mode. Combined fill-and-stroke modes get both.
        /// </summary>
        protected override void AllocateContext(MivaFen.Content.PdfTextFragment dataPosition, MivaFen.Graphics.PdfGraphicsState activeNode) {
            if (activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillText || (activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillAndClipText || activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeText || activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeAndClipText)) {
                // The brush is left untouched when either the fill color space or the fill color
                // is null.
                if (activeNode.FillColorSpace != null && activeNode.FillColor != null) {
                    // Pattern color spaces produce a pattern brush. Other spaces convert the color
                    // through OrderMenu into a plain brush.
                    if (activeNode.FillColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern) { dataPosition.Brush = new MivaFen.Graphics.PdfPatternBrush(activeNode.FillColorSpace.OrderMenu(activeNode.FillColor) as MivaFen.Graphics.PdfPatternColor); } else { dataPosition.Brush = new MivaFen.Graphics.PdfBrush(activeNode.FillColorSpace.OrderMenu(activeNode.FillColor)); }
                }
            }
            if (activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeText || activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.StrokeAndClipText || activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeText || activeNode.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.FillStrokeAndClipText) {
                if (activeNode.StrokeColorSpace != null && activeNode.StrokeColor != null) {
                    // The pen takes the line width from the state, for both pattern and plain
                    // colors.
                    if (activeNode.StrokeColorSpace.Type == MivaFen.Graphics.PdfColorSpaceType.Pattern) { dataPosition.Pen = new MivaFen.Graphics.PdfPatternPen(activeNode.StrokeColorSpace.OrderMenu(activeNode.StrokeColor) as MivaFen.Graphics.PdfPatternColor, activeNode.LineWidth); } else { dataPosition.Pen = new MivaFen.Graphics.PdfPen(activeNode.StrokeColorSpace.OrderMenu(activeNode.StrokeColor), activeNode.LineWidth); }
                    // Cap and join are copied only when a pen was created, so a fragment without
                    // stroke color keeps its existing pen.
                    dataPosition.Pen.LineCap = activeNode.LineCap; dataPosition.Pen.LineJoin = activeNode.LineJoin;
                }
            }
        }
    }
    /// <summary>
    /// Sixteen named values, numbered 0 through 15 in declaration order.
    /// </summary>
    internal enum ComponentHelper : int { dataPosition = 0x0, activeNode = 0x01, previousVersion = 0x0002, firstUserData = 0x0003, syncObjectHeader = 0x0004, parentLock = 0x0005, queryCache = 0x0006, currentReason = 0x0007, pathSet = 0x0008, reasonHandle = 0x0009, syncObjectList = 0x0a, sessionToken = 0x0b, reasonPosition = 0x0c, firstName = 0x0d, messagePosition = 0x0e, versionSet = 0x0f }
}
